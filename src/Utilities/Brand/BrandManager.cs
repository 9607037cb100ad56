using System.Drawing;

namespace Mirilix.Utilities.Brand
{
    public static class BrandManager
    {
        public const string CompanyURL = "https://www.mirilix.com";

        /// <summary>
        /// The long logo. Its art is missing: a blank placeholder of its size.
        /// </summary>
        public static Image LogoLong
        {
            get { return new Bitmap(200, 40); }
        }
    }
}
