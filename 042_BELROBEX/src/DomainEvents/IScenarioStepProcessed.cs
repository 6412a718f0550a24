/*
 * Domain event contract exposing a settable Address naming the node concerned.
 */
using BELROBEX.Common;
using BELROBEX.Scenarios;

namespace BELROBEX.DomainEvents
{
    public interface IScenarioStepProcessed : IDomainEvent
    {
        Address Node { get; set; }
    }
}
