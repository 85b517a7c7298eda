namespace VELSANIA.DashCam
{
    partial class FHMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FHMain));
            btnAPTest = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // btnAPTest
            // 
            btnAPTest.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            btnAPTest.Location = new System.Drawing.Point(177, 122);
            btnAPTest.Name = "btnAPTest";
            btnAPTest.Size = new System.Drawing.Size(180, 180);
            btnAPTest.TabIndex = 0;
            btnAPTest.Text = "Wi-Fi模式";
            btnAPTest.UseVisualStyleBackColor = true;
            btnAPTest.Click += btnAPTest_Click;
            // 
            // button1
            // 
            button1.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            button1.Location = new System.Drawing.Point(482, 122);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(180, 180);
            button1.TabIndex = 1;
            button1.Text = "串口模式";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // FHMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(840, 450);
            Controls.Add(button1);
            Controls.Add(btnAPTest);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "FHMain";
            Text = "星途产品测试系统";
            Shown += FHMain_Shown;
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button btnAPTest;
        private System.Windows.Forms.Button button1;
    }


}
