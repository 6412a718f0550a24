/*
 * Carries the parsed configuration, as a CfgInfo, into program startup.
 */
namespace BELROBEX.CARIP
{
    public class CaripStartupParameters
    {
        public CfgInfo CfgInfo { get; set; }
    }
}
