/*
 * Holds one node's optical readings for a report, such as wavelength, fault, temperature and
 * transmit and receive power. Every reading is kept as a preformatted string beside the database
 * details.
 */
namespace BELROBEX.ReportServer
{
    public class FiberOpticsReportObject
    {
        public FiberOpticsReportObject()
        {
            // Building this object queries the database server through TXCareBasicDataObject, so
            // each row created costs one server call.
            TXCareInfo = new TXCareBasicDataObject();
        }

        public int NodeID { get; set; }

        public string NodeName { get; set; }

        public string Address { get; set; }

        public string LaserWaveLength { get; set; }

        public string Type { get; set; }

        public string SingalStatus { get; set; }

        public string Optics { get; set; }

        public string OpticalTransmitterFault { get; set; }

        public string Temperature { get; set; }

        public string OpticalTxPower { get; set; }

        public string OpticalRxPower { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }
}
