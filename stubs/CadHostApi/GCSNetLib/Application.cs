// Stands in for the host application's information (GCSNetLib.Application).
namespace GCSNetLib
{
    public static class Application
    {
        /// <summary>The dialog title pattern; %s stands for the dialog's own title.</summary>
        public static string DialogTitleAdditionalInfo { get; set; } = "%s";

        public static string getDialogTitleAdditionalInfo()
        {
            return DialogTitleAdditionalInfo;
        }
    }
}
