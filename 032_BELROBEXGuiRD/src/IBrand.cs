/*
 * Declares the brand identifiers and numbered module type codes, plus the IBrand contract through
 * which a brand supplies company and program names, a default culture, image locations and version
 * text. Code holding an IBrand calls GetBrand for the matching Brands value and the other members
 * for per-brand strings and resources.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace BELROBEX.GuiRD {

    /// <summary>
    /// Only Vanilla has an explicit value; the next two take 1 and 2 by position, so inserting a
    /// member ahead of them would renumber them. An unset Brands field reads as Vanilla.
    /// </summary>
    public enum Brands
    {
        Vanilla = 0,
        ChinesePartners,
        HiProVision
    }

    /// <summary>
    /// Every member has an explicit number, so reordering changes no value, but a new member needs
    /// an unused number; C# accepts a duplicate silently and the two names would then share one
    /// value.
    /// </summary>
    public enum ModuleType
    {
        Default = 0,

        // Object types
        ElementManager = 1,
        Wizard = 2,
        Dashboard = 3,
        MainApp = 4,
        Properties = 5,
        Download = 6,

        // Functional area types
        Alarms = 10,
        DatabaseSelection = 11,
        ErrorText = 12,
        Nx0xx = 13,
        NetworkMonitor = 14,
        LicenseManager = 15,
        IWCF = 16,
        InventoryManager = 17,
        ErrorCodes = 18,

        BunkerHill = 19,
        BunkerHill_CSM_Alarm = 20,
        Common = 21,
        TestNode = 22,

        /// <summary>
        /// From 23 to 72 the card codes come in pairs, odd for Alarm and even for Property, except
        /// 55 and 56, which hold the L3 and L2 entries without that suffix.
        /// </summary>
        BunkerHill_E1_Alarm = 23,
        BunkerHill_E1_Property = 24,

        BunkerHill_LANWAN4x1G_Alarm = 25,
        BunkerHill_LANWAN4x1G_Property = 26,

        BunkerHill_SHDSL_Alarm = 27,
        BunkerHill_SHDSL_Property = 28,

        BunkerHill_SystemCard_Alarm = 29,
        BunkerHill_SystemCard_Property = 30,

        BunkerHill_MELREMEX_Alarm = 31,
        BunkerHill_MELREMEX_Property = 32,

        BunkerHill_T1_Alarm = 33,
        BunkerHill_T1_Property = 34,

        BunkerHill_E1C3794E1_Alarm = 35,
        BunkerHill_E1C3794E1_Property = 36,

        BunkerHill_E1C3794_Alarm = 37,
        BunkerHill_E1C3794_Property = 38,

        BunkerHill_T1C3794T1_Alarm = 39,
        BunkerHill_T1C3794T1_Property = 40,

        BunkerHill_T1C3794_Alarm = 41,
        BunkerHill_T1C3794_Property = 42,

        BunkerHill_SERIAL_Alarm = 43,
        BunkerHill_SERIAL_Property = 44,

        BunkerHill_LANWAN1x10G_Alarm = 45,
        BunkerHill_LANWAN1x10G_Property = 46,

        BunkerHill_FourWire_Alarm = 47,
        BunkerHill_FourWire_Property = 48,

        BunkerHill_OLS_Alarm = 49,
        BunkerHill_OLS_Property = 50,

        BunkerHill_FourCodir_Alarm = 51,
        BunkerHill_FourCodir_Property = 52,

        BunkerHill_LANWAN4x1GOptical_Alarm = 53,
        BunkerHill_LANWAN4x1GOptical_Property = 54,

        BunkerHill_MELREMEX_L3 = 55,
        BunkerHill_MELREMEX_L2 = 56,

        BunkerHill_FXS8_Alarm = 57,
        BunkerHill_FXS8_Property = 58,

        BunkerHill_T1x16_Alarm = 59,
        BunkerHill_T1x16_Property = 60,

        BunkerHill_E1x16_Alarm = 61,
        BunkerHill_E1x16_Property = 62,

        BunkerHill_MELREMEX_L3_Alarm = 63,
        BunkerHill_MELREMEX_L3_Property = 64,

        BunkerHill_OLSE1_Alarm = 65,
        BunkerHill_OLSE1_Property = 66,

        BunkerHill_MELREMEX_L2_Alarm = 67,
        BunkerHill_MELREMEX_L2_Property = 68,

        BunkerHill_LANWAN1x40G_Alarm = 69,
        BunkerHill_LANWAN1x40G_Property = 70,

        BunkerHill_LANWAN4x10G_Alarm = 71,
        BunkerHill_LANWAN4x10G_Property = 72,

        /// <summary>
        /// Card codes run from 101 to 123; 107 is left unassigned.
        /// </summary>
        BunkerHill_E1 = 101,
        BunkerHill_LANWAN4x1G = 102,
        BunkerHill_SHDSL = 103,
        BunkerHill_SystemCard = 104,
        BunkerHill_MELREMEX = 105,
        BunkerHill_T1 = 106,

        BunkerHill_E1C3794E1 = 108,
        BunkerHill_E1C3794 = 109,
        BunkerHill_T1C3794T1 = 110,
        BunkerHill_T1C3794 = 111,
        BunkerHill_SERIAL = 112,
        BunkerHill_LANWAN1x10G = 113,

        BunkerHill_FourWire = 114,
        BunkerHill_OLS = 115,
        BunkerHill_FourCodir = 116,
        BunkerHill_LANWAN4x1GOptical = 117,

        BunkerHill_FXS8 = 118,
        BunkerHill_T1x16 = 119,
        BunkerHill_E1x16 = 120,

        BunkerHill_OLSE1 = 121,

        BunkerHill_LANWAN1x40G = 122,
        BunkerHill_LANWAN4x10G = 123,
    }

    public interface IBrand
    {
        string CompanyName { get; }
        string FullCompanyName { get; }
        string CompanyAddress { get; }
        string NetworkName { get; }
        string ProgramName { get; }

        // Module name overrides
        string XT1104AName { get; }
        string XT2206AName { get; }
        string XT2209AName { get; }
        string XT2210AName { get; }
        string XT2215AName { get; }

        /// <summary>
        /// Lets callers branch on the brand by value instead of by the implementing type.
        /// </summary>
        Brands GetBrand();
        CultureInfo GetDefaultCultureInfo();

        Uri GetImageUri(string imageName);
        Uri GetImageUriCompanyLogo();
        /// <summary>
        /// The FileVersionInfo carries the version fields read from a file's version resource; the
        /// implementation decides how they are formatted.
        /// </summary>
        string GetFormattedProgramVersionText(FileVersionInfo fileVersionInfo);
        string GetFormattedExtraTextForReleaseNumber();
    }
}
