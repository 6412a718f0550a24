/*
 * Supplies the fixed branding texts, culture, image locations and version string that the rest of
 * the program reads through IBrand. Each member returns a constant or builds its value on each
 * call, and no state is kept, so calls can come in any order.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using BELROBEX.GuiRD;

namespace Branding
{
    public class Brand : IBrand
    {
        public string CompanyName
        {
            get { return "Dorbevo"; }
        }
        public string FullCompanyName
        {
            get { return "Dorbevo Automation and Control GmbH"; }
        }
        public string CompanyAddress
        {
            // Starts with FullCompanyName and joins the fixed lines with Environment.NewLine, so
            // the line breaks follow the host platform.
            get { return this.FullCompanyName + Environment.NewLine + "PO Box 1000" + Environment.NewLine + "10000 Sampletown" + Environment.NewLine + "Exampleland"; }
        }

        public string NetworkName
        {
            get { return "Dragon PTN"; }
        }

        public string ProgramName
        {
            get { return "HiProvision"; }
        }

        public string XT1104AName
        {
            get { return "PTN1104"; }
        }
        public string XT2206AName
        {
            get { return "PTN2206"; }
        }
        public string XT2209AName
        {
            get { return "PTN2209"; }
        }
        public string XT2210AName
        {
            get { return "PTN2210"; }
        }
        public string XT2215AName
        {
            get { return "PTN2215"; }
        }

        public Brands GetBrand()
        {
            return Brands.HiProVision;
        }

        public CultureInfo GetDefaultCultureInfo()
        {
            return new CultureInfo("en-GB");
        }

        public Uri GetImageUri(string imageName)
        {
            // Builds a pack URI into the Pictures folder of the executing assembly's resources,
            // appending the name as given without checking that the image exists.
            return new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";Component/Pictures/" + imageName);
        }

        public Uri GetImageUriCompanyLogo()
        {
            return this.GetImageUri("CompanyLogo.png");
        }

        /// <summary>
        /// Pads the major part to two digits, and the build part to two digits unless it is zero,
        /// while the minor part stays unpadded. For example, version 3.1.5 gives "[ProgramName
        /// 03.1.05]" and 3.1.0 gives "[ProgramName 03.1.0]".
        /// </summary>
        public string GetFormattedProgramVersionText(FileVersionInfo fileVersionInfo)
        {
            return String.Format("[{0} {1:D2}.{2}.{3}]", ProgramName, fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart,
                                                        fileVersionInfo.FileBuildPart == 0 ? "0" : fileVersionInfo.FileBuildPart.ToString("D2"));
        }

        public string GetFormattedExtraTextForReleaseNumber()
        {
            return "DR";
        }
    }
}
