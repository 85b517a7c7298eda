using System.Drawing;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public class VerticalProgressBar : System.Windows.Forms.ProgressBar
    {
        private Label label;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adding this style flag when the window handle is created is what makes the bar
                // fill bottom to top rather than left to right.
                cp.Style |= 0x04; // Set the PBS_VERTICAL style.
                return cp;
            }
        }

        public VerticalProgressBar()
        {
            label = new Label();
            // Width is taken from the default size at construction, so the label does not follow
            // later resizes of the bar.
            label.Size = new Size(this.Size.Width, 40); // Sets the size of the label.
            label.Location = new Point(-3, 1); // Sets the default position of the label.
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.ForeColor = Color.Black;
            label.BackColor = Color.Gray;

            this.Controls.Add(label); // Adds the label to the progressbar.
        }

        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// Shows the raw number only; the bar's Value is not changed here.
        /// </summary>
        public void UpdateLabel(int progress)
        {
            this.LabelText = $"{progress}";
        }
    }
}
