using System.Drawing.Design;

namespace BriviNex.BaseLib.Drawing.Design
{
    /// <summary>
    /// The common base of the product's type editors; it keeps the behaviour of <see cref="UITypeEditor"/>.
    /// </summary>
    public class CommonUITypeEditor : UITypeEditor
    {
    }
}
