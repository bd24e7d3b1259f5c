namespace TorviTo
{
    partial class frmCloneTemplate
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCloneTemplate));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblSource = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.radioUser = new System.Windows.Forms.RadioButton();
            this.radioProject = new System.Windows.Forms.RadioButton();
            this.radioAdvance = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            // 
            // radioUser
            // 
            resources.ApplyResources(this.radioUser, "radioUser");
            this.radioUser.Checked = true;
            this.radioUser.Name = "radioUser";
            this.radioUser.TabStop = true;
            this.radioUser.UseVisualStyleBackColor = true;
            // 
            // radioProject
            // 
            resources.ApplyResources(this.radioProject, "radioProject");
            this.radioProject.Name = "radioProject";
            this.radioProject.UseVisualStyleBackColor = true;
            // 
            // radioAdvance
            // 
            resources.ApplyResources(this.radioAdvance, "radioAdvance");
            this.radioAdvance.Name = "radioAdvance";
            this.radioAdvance.UseVisualStyleBackColor = true;
            // 
            // frmCloneTemplate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.radioAdvance);
            this.Controls.Add(this.radioProject);
            this.Controls.Add(this.radioUser);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmCloneTemplate";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmCloneTemplate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.RadioButton radioUser;
        private System.Windows.Forms.RadioButton radioProject;
        private System.Windows.Forms.RadioButton radioAdvance;
    }
}
