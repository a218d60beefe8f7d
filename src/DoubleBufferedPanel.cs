/*
 * Panel that draws through an off-screen buffer, so redraws do not flicker.
 */
using System.Windows.Forms;

namespace wsprlinux
{
    class DoubleBufferedPanel : System.Windows.Forms.Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
