/*
 * Builds one UpgradeData entry per card, in list order, targeting the given firmware version; an
 * empty list gives an empty result.
 */
using System.Collections.Generic;
using BELROBEX.EvveLia.ViewModel.Download;

namespace BELROBEX.EvveLia.Wizards.UpgradeWizard
{
    public static class UpgradeModelExtensions
    {
        public static List<UpgradeData> GetUpgradeData(this List<Card> cards, string modelFirmwareVersion)
        {
            var upgradeData = new List<UpgradeData>();
            foreach (var card in cards)
            {                
                upgradeData.Add(new UpgradeData()
                {
                    ForceDownload = card.CurrentVersion == modelFirmwareVersion,
                    NetworkElementAddress = card.ElementAddress,
                    UpgradeToVersion = modelFirmwareVersion,
                    LoadName = card.DiCardName
                });
            }
            return upgradeData;
        }
    }
}
