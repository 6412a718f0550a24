/*
 * Declares the staged model-load contract: each LoadModel member loads one part, and LoadPhaseDone
 * announces each completed ModelInit.EnumLoad phase.
 */
namespace BELROBEX.GUIModel
{
    public interface IModelInit
    {
        bool ModelLoaded { get; set; }
        event System.EventHandler LoadPhaseDone;
        void OnLoadPhaseDone(ModelInit.EnumLoad loadPhase);
        void LoadModelPhaseEvent(ModelInit.EnumLoad phase);
        void LoadModelWCFdata();
        void LoadModelWizarddata();
        void LoadModelConfiguredModel();
        void LoadModelMeasuredModel();
        void LoadModelConnections();
        void LoadModelServices();
        void LoadModelProtocols();
    }
}
