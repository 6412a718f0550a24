namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// The page numbers of the LSP ping and trace assurance wizards: the measurement type, the LSP
    /// and the parameters pages, numbered 1 to 3 as the LM/DM assurance wizards number theirs.
    /// </summary>
    public enum FsAssuranceWizardPages
    {
        MeasurementType = 1,
        MeasurementSelectTunnel = 2,
        MeasurementParameters = 3
    }

    /// <summary>
    /// The assurance of an LSP ping or trace wizard, passed to GuiAssurance as the page a modify
    /// starts on: the first page, as for the LM/DM assurances.
    /// </summary>
    public enum AssuranceType
    {
        BelrobexFsLsppPing = 1
    }
}
