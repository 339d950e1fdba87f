/*
 * Builds a fixed-size help dialog in code, without a designer, around one label that fills the
 * whole client area and shows a short resource notice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TestApp
{
    /// <summary>
    /// The Help menu's pointer to further mining resources.
    /// </summary>
    public class MoreNORBETORResources : Form
    {
        public MoreNORBETORResources()
        {
            Label lblResources = new Label();
            // Filling the client area lets the label's padding keep the wrapped text off the 420
            // by 110 edges.
            lblResources.Dock = DockStyle.Fill;
            lblResources.Padding = new Padding(10);
            lblResources.Text = "More mining health and safety resources, software and publications:\r\n\r\nwww.agency.example/mining";
            this.Controls.Add(lblResources);
            this.ClientSize = new Size(420, 110);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "More NORBETOR Mining Resources";
        }
    }
}
