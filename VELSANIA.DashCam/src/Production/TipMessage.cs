/*
 * Shows a small tip window without a control box, centred on a given point, which closes itself
 * after a timeout or when its button is clicked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class TipMessage : Form
    {
        public TipMessage(string desc, string title, int timeout, int centerX, int centerY)
        {
            InitializeComponent();
            // Width and Height are the designer size at this point, so the form's centre lands on
            // (centerX, centerY).
            this.Location = new System.Drawing.Point(centerX - this.Width / 2, centerY - this.Height / 2);
            this.Text = title;
            labdesc.Text = desc;
            // A description containing either failure word is shown in red.
            if (desc.Contains("失败") || desc.Contains("不通过"))
            {
                labdesc.ForeColor = Color.Red;
            }
            // The timeout is in milliseconds and must be at least 1, or setting Interval throws.
            timer1.Interval = timeout;
            timer1.Start();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.Close();
        }
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void labdesc_Click(object sender, EventArgs e)
        {

        }
    }
}
