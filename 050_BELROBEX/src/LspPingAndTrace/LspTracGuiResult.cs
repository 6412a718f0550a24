namespace BELROBEX.LspPingAndTrace
{
}
