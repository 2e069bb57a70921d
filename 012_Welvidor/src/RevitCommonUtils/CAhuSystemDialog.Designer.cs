using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Welvidor.RevitCommonUtils
{
  partial class CAhuSystemDialog
  {
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          disposeComponents();
          return;
        }
        finally
        {
          base.Dispose(true);
        }
      }
      base.Dispose(false);
    }

    private void disposeComponents()
    {
      if (components != null)
        components.Dispose();
    }

    private void InitializeComponent()
    {
      this.m_groupSystems = new System.Windows.Forms.GroupBox();
      this.m_comboExhaust = new System.Windows.Forms.ComboBox();
      Label label4 = new System.Windows.Forms.Label();
      this.m_comboExtract = new System.Windows.Forms.ComboBox();
      Label label3 = new System.Windows.Forms.Label();
      this.m_comboOutdoor = new System.Windows.Forms.ComboBox();
      Label label2 = new System.Windows.Forms.Label();
      this.m_comboSupply = new System.Windows.Forms.ComboBox();
      Label label1 = new System.Windows.Forms.Label();
      this.m_buttonCancel = new System.Windows.Forms.Button();
      this.m_buttonOK = new System.Windows.Forms.Button();
      this.m_comboDuct = new System.Windows.Forms.ComboBox();
      this.m_groupDuct = new System.Windows.Forms.GroupBox();
      this.m_groupSystems.SuspendLayout();
      this.m_groupDuct.SuspendLayout();
      base.SuspendLayout();
      label4.AutoSize = true;
      label4.Location = new System.Drawing.Point(7, 155);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(165, 17);
      label4.TabIndex = 3;
      label4.Text = "Outdoor exhaust system:";
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(7, 110);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(103, 17);
      label3.TabIndex = 2;
      label3.Text = "Extract system:";
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(6, 65);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(157, 17);
      label2.TabIndex = 1;
      label2.Text = "Outdoor supply system:";
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(6, 20);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(103, 17);
      label1.TabIndex = 0;
      label1.Text = "Supply system:";
      this.m_groupSystems.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_groupSystems.Controls.Add(this.m_comboExhaust);
      this.m_groupSystems.Controls.Add(label4);
      this.m_groupSystems.Controls.Add(this.m_comboExtract);
      this.m_groupSystems.Controls.Add(label3);
      this.m_groupSystems.Controls.Add(this.m_comboOutdoor);
      this.m_groupSystems.Controls.Add(label2);
      this.m_groupSystems.Controls.Add(this.m_comboSupply);
      this.m_groupSystems.Controls.Add(label1);
      this.m_groupSystems.Location = new System.Drawing.Point(12, 12);
      this.m_groupSystems.Name = "m_groupSystems";
      this.m_groupSystems.Size = new System.Drawing.Size(392, 201);
      this.m_groupSystems.TabIndex = 0;
      this.m_groupSystems.TabStop = false;
      this.m_groupSystems.Text = "Systems";
      this.m_comboExhaust.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_comboExhaust.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_comboExhaust.FormattingEnabled = true;
      this.m_comboExhaust.Location = new System.Drawing.Point(7, 171);
      this.m_comboExhaust.Name = "m_comboExhaust";
      this.m_comboExhaust.Size = new System.Drawing.Size(379, 24);
      this.m_comboExhaust.Sorted = true;
      this.m_comboExhaust.TabIndex = 0;
      this.m_comboExtract.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_comboExtract.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_comboExtract.FormattingEnabled = true;
      this.m_comboExtract.Location = new System.Drawing.Point(7, 126);
      this.m_comboExtract.Name = "m_comboExtract";
      this.m_comboExtract.Size = new System.Drawing.Size(379, 24);
      this.m_comboExtract.Sorted = true;
      this.m_comboExtract.TabIndex = 0;
      this.m_comboOutdoor.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_comboOutdoor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_comboOutdoor.FormattingEnabled = true;
      this.m_comboOutdoor.Location = new System.Drawing.Point(7, 81);
      this.m_comboOutdoor.Name = "m_comboOutdoor";
      this.m_comboOutdoor.Size = new System.Drawing.Size(379, 24);
      this.m_comboOutdoor.Sorted = true;
      this.m_comboOutdoor.TabIndex = 0;
      this.m_comboSupply.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_comboSupply.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_comboSupply.FormattingEnabled = true;
      this.m_comboSupply.Location = new System.Drawing.Point(7, 36);
      this.m_comboSupply.Name = "m_comboSupply";
      this.m_comboSupply.Size = new System.Drawing.Size(379, 24);
      this.m_comboSupply.Sorted = true;
      this.m_comboSupply.TabIndex = 0;
      this.m_buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.m_buttonCancel.DialogResult = DialogResult.Cancel;
      this.m_buttonCancel.Location = new System.Drawing.Point(329, 281);
      this.m_buttonCancel.Name = "m_buttonCancel";
      this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.m_buttonCancel.TabIndex = 2;
      this.m_buttonCancel.Text = "Cancel";
      this.m_buttonCancel.UseVisualStyleBackColor = true;
      this.m_buttonOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.m_buttonOK.Location = new System.Drawing.Point(248, 280);
      this.m_buttonOK.Name = "m_buttonOK";
      this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
      this.m_buttonOK.TabIndex = 3;
      this.m_buttonOK.Text = "OK";
      this.m_buttonOK.UseVisualStyleBackColor = true;
      this.m_buttonOK.Click += this.buttonOK_Click;
      this.m_comboDuct.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_comboDuct.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_comboDuct.FormattingEnabled = true;
      this.m_comboDuct.Location = new System.Drawing.Point(7, 20);
      this.m_comboDuct.Name = "m_comboDuct";
      this.m_comboDuct.Size = new System.Drawing.Size(379, 24);
      this.m_comboDuct.Sorted = true;
      this.m_comboDuct.TabIndex = 0;
      this.m_groupDuct.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
      this.m_groupDuct.Controls.Add(this.m_comboDuct);
      this.m_groupDuct.Location = new System.Drawing.Point(12, 219);
      this.m_groupDuct.Name = "m_groupDuct";
      this.m_groupDuct.Size = new System.Drawing.Size(392, 49);
      this.m_groupDuct.TabIndex = 2;
      this.m_groupDuct.TabStop = false;
      this.m_groupDuct.Text = "Duct series";
      base.AutoScaleMode = AutoScaleMode.None;
      base.ClientSize = new System.Drawing.Size(416, 316);
      base.Controls.Add(this.m_groupDuct);
      base.Controls.Add(this.m_buttonOK);
      base.Controls.Add(this.m_buttonCancel);
      base.Controls.Add(this.m_groupSystems);
      base.FormBorderStyle = FormBorderStyle.FixedSingle;
      base.MaximizeBox = false;
      base.Name = "CAhuSystemDialog";
      base.ShowInTaskbar = false;
      base.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Select systems";
      this.m_groupSystems.ResumeLayout(false);
      this.m_groupSystems.PerformLayout();
      this.m_groupDuct.ResumeLayout(false);
      base.ResumeLayout(false);
    }

    private System.ComponentModel.Container components = null;
  }
}
