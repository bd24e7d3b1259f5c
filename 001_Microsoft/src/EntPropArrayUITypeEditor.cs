/*
 * Drop-down property editor that shows a borderless ListBox, whose items the virtual initList
 * fills, and returns the chosen row as a 1-based number. EditValue stores the editor service in
 * edSvc, so selectedValueChanged can close the drop-down as soon as a row is picked.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;

internal class EntPropArrayUITypeEditor : UITypeEditor, IDisposable
{
    protected ListBox vertexList;
    protected IWindowsFormsEditorService edSvc;

    unsafe public EntPropArrayUITypeEditor(ParamCoordinator* propertyData)
    {
        vertexList = new ListBox();
        // Without this handler, picking an item would leave the drop-down open until the user
        // clicked away.
        vertexList.SelectedValueChanged += new EventHandler(this.selectedValueChanged);
        vertexList.BorderStyle = BorderStyle.None;
        // initList is virtual and is called from the constructor, so a subclass override runs
        // before that subclass's own constructor body.
        initList(propertyData);
    }

    private void ___Dispose()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        UITypeEditorEditStyle b = UITypeEditorEditStyle.DropDown;
        return b;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        // If the service is missing, no list is shown and value is returned unchanged.
        edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (edSvc != null)
        {
            edSvc.DropDownControl(vertexList);
            // DropDownControl returns once the drop-down closes. The index is shifted to 1-based:
            // the third row, index 2, gives 3, and no selection, index -1, gives 0.
            value = ((int)(vertexList.SelectedIndex + 1));
        }
        object b = value;
        return (object)b;
    }

    public void selectedValueChanged(object sender, EventArgs e)
    {
        if (edSvc != null)
        {
            edSvc.CloseDropDown();
        }
    }

    public virtual unsafe void initList(ParamCoordinator* propertyData)
    {
    }

    unsafe protected void ConvertStringToSB(std.basic_string* srcStr, System.Text.StringBuilder dstStr)
    {
        // The length is set first so that every indexed write below lands inside the builder. Each
        // native UTF-16 unit becomes one char.
        dstStr.Length = (int)Module1.WstrSize(srcStr);
        for (uint b = 0; b < Module1.WstrSize(srcStr); b = (uint)(b + 1))
        {
            dstStr[(int)b] = (char)(*(ushort*)Module1.WstrAt(srcStr, b));
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            ___Dispose();
        }
    }

    public void Dispose()
    {
        ((EntPropArrayUITypeEditor)(this)).Dispose(true);
        GC.SuppressFinalize(this);
    }
}
