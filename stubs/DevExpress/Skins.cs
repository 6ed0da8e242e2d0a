// Stand-in for DevExpress's skinned forms and skin registry. Skins are looks only: the forms
// here are plain Windows Forms.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static readonly List<string> Skins = new List<string>();
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register()
        {
            DevExpress.Skins.SkinManager.Skins.Add("Bonus");
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}
