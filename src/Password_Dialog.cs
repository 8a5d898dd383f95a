/*
 * A password prompt; its masked text box is public so callers can read it.
 */
using System.Windows.Forms;

namespace TSI_4000_Executable_Installer
{
    public partial class Password_Dialog : Form
    {
        public Password_Dialog()
        {
            InitializeComponent();
        }
    }
}
