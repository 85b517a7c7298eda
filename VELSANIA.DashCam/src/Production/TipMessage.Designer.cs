namespace VELSANIA.DashCam.Production
{
    partial class TipMessage
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Timer timer1;
        private System.Threading.Timer _timeoutTimer;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            button1 = new Button();
            timer1 = new System.Windows.Forms.Timer(components);
            labdesc = new Label();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new Point(124, 105);
            button1.Name = "button1";
            button1.Size = new Size(98, 29);
            button1.TabIndex = 1;
            button1.Text = "关闭";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // timer1
            // 
            timer1.Interval = 3000;
            timer1.Tick += timer1_Tick;
            // 
            // labdesc
            // 
            labdesc.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labdesc.Location = new Point(-5, 29);
            labdesc.Name = "labdesc";
            labdesc.Size = new Size(342, 53);
            labdesc.TabIndex = 8;
            labdesc.Text = "描述";
            labdesc.TextAlign = ContentAlignment.MiddleCenter;
            labdesc.Click += labdesc_Click;
            // 
            // TipMessage
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(340, 146);
            ControlBox = false;
            Controls.Add(labdesc);
            Controls.Add(button1);
            Name = "TipMessage";
            StartPosition = FormStartPosition.Manual;
            Text = "TipMessage";
            ResumeLayout(false);
        }

        #endregion
        private Label labdesc;
    }
}
