/*
 * Port label tag holding a two-value status, disabled unless the constructor is given another
 * value.
 */
namespace BELROBEX.EvveLia
{
   public class NetworkPortLabelTag : ModelItemTag
   {
      public enum EnumLabelStatus
      {
         eDisabled,
         eNormal
      }

      public EnumLabelStatus LabelStatus { get; set; }

      public NetworkPortLabelTag(EnumLabelStatus status = EnumLabelStatus.eDisabled)
      {
         LabelStatus = status;
      }
   }
}
