/*
 * Edits a collection of chart palettes in the report designer. The selected palette is exposed as
 * CurrentPalette, and its entries are mirrored into PaletteColors, a list of indexed
 * ColorViewModel objects for the view. Each color command changes CurrentPalette first, then calls
 * UpdatePaletteColors to rebuild that list and restore the color selection by index. Palettes are
 * loaded from and saved to .xcp files through dialog services that come from template properties.
 * New, loaded and copied palettes all go through AddItem, which places them after the repository's
 * predefined palettes. The color commands, the color dialog and removal all refuse predefined
 * palettes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Editors.DialogService;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraCharts.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class PaletteCollectionUITypeEditor : ReportDesignerSingleSelectionCollectionEditor {
		static PaletteCollectionUITypeEditor() {
			// Each service template registration also yields an accessor delegate, stored in a
			// static field, that the DoWith…Service methods use to run an action against the
			// dialog service tied to that template.
			var registrator = DependencyPropertyRegistrator<PaletteCollectionUITypeEditor>.New()
				.Register(d => d.PaletteRepository, out PaletteRepositoryProperty, null)
				.Register(d => d.SelectedColor, out SelectedColorProperty, null)
				.RegisterServiceTemplateProperty(d => d.OpenFileDialogServiceTemplate, out OpenFileDialogServiceTemplateProperty, out openFileDialogServiceAccessor)
				.RegisterServiceTemplateProperty(d => d.SaveFileDialogServiceTemplate, out SaveFileDialogServiceTemplateProperty, out saveFileDialogServiceAccessor)
				.RegisterServiceTemplateProperty(d => d.ColorDialogServiceTemplate, out ColorDialogServiceTemplateProperty, out colorDialogServiceAccessor)
				.OverrideDefaultStyleKey();
		}
		readonly ICommand setNameCommand;
		readonly ICommand loadPaletteCommand;
		readonly ICommand savePaletteCommand;
		readonly ICommand copyPaletteCommand;
		readonly ICommand addColorCommand;
		readonly ICommand removeColorCommand;
		readonly ICommand clearColorsCommand;
		readonly ICommand openColorDialogCommand;
		/// <summary>
		/// The list is cleared and refilled rather than replaced, so views bound to PaletteColors
		/// keep the same instance.
		/// </summary>
		readonly ObservableCollection<ColorViewModel> paletteColors;
		/// <summary>
		/// Commands built with a Can… predicate are enabled only while that predicate holds.
		/// </summary>
		public PaletteCollectionUITypeEditor() {
			this.paletteColors = new ObservableCollection<ColorViewModel>();
			this.setNameCommand = DelegateCommandFactory.Create<string>(SetName);
			this.loadPaletteCommand = DelegateCommandFactory.Create(LoadPalette);
			this.savePaletteCommand = DelegateCommandFactory.Create(SavePalette, CanSavePalette);
			this.copyPaletteCommand = DelegateCommandFactory.Create(CopyPalette, CanCopyPalette);
			this.addColorCommand = DelegateCommandFactory.Create(AddColor, CanAddColor);
			this.removeColorCommand = DelegateCommandFactory.Create(RemoveColor, CanRemoveColor);
			this.clearColorsCommand = DelegateCommandFactory.Create(ClearColors, CanClearColors);
			this.openColorDialogCommand = DelegateCommandFactory.Create<MouseButtonEventArgs>(OpenColorDialog);
		}
		public ICommand SetNameCommand { get { return setNameCommand; } }
		public ICommand LoadPaletteCommand { get { return loadPaletteCommand; } }
		public ICommand SavePaletteCommand { get { return savePaletteCommand; } }
		public ICommand CopyPaletteCommand { get { return copyPaletteCommand; } }
		public ICommand AddColorCommand { get { return addColorCommand; } }
		public ICommand RemoveColorCommand { get { return removeColorCommand; } }
		public ICommand ClearColorsCommand { get { return clearColorsCommand; } }
		public ICommand OpenColorDialogCommand { get { return openColorDialogCommand; } }
		public ObservableCollection<ColorViewModel> PaletteColors { get { return paletteColors; } }
		public Palette CurrentPalette {
			// Null when nothing is selected, because With skips the lookup for a null
			// SelectedItem; otherwise it is the Palette under the selection model.
			get { return SelectedItem.With(x => SelectionModelHelper<IDiagramItem, Palette>.GetUnderlyingItem(x)); }
		}
		#region PaletteRepository
		public PaletteRepository PaletteRepository {
			get { return (PaletteRepository)GetValue(PaletteRepositoryProperty); }
			set { SetValue(PaletteRepositoryProperty, value); }
		}
		public static readonly DependencyProperty PaletteRepositoryProperty;
		#endregion
		#region SelectedColor
		public ColorViewModel SelectedColor {
			get { return (ColorViewModel)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}
		public static readonly DependencyProperty SelectedColorProperty;
		#endregion

		#region OpenFileDialogService
		protected void DoWithOpenFileDialogService(Action<IOpenFileDialogService> action) { openFileDialogServiceAccessor(this, action); }
		public DataTemplate OpenFileDialogServiceTemplate {
			get { return (DataTemplate)GetValue(OpenFileDialogServiceTemplateProperty); }
			set { SetValue(OpenFileDialogServiceTemplateProperty, value); }
		}
		public static readonly DependencyProperty OpenFileDialogServiceTemplateProperty;
		static readonly Action<PaletteCollectionUITypeEditor, Action<IOpenFileDialogService>> openFileDialogServiceAccessor;
		#endregion
		#region SaveFileDialogService
		protected void DoWithSaveFileDialogService(Action<ISaveFileDialogService> action) { saveFileDialogServiceAccessor(this, action); }
		public DataTemplate SaveFileDialogServiceTemplate {
			get { return (DataTemplate)GetValue(SaveFileDialogServiceTemplateProperty); }
			set { SetValue(SaveFileDialogServiceTemplateProperty, value); }
		}
		public static readonly DependencyProperty SaveFileDialogServiceTemplateProperty;
		static readonly Action<PaletteCollectionUITypeEditor, Action<ISaveFileDialogService>> saveFileDialogServiceAccessor;
		#endregion
		#region ColorDialogService
		protected void DoWithColorDialogService(Action<ICustomDialogService> action) { colorDialogServiceAccessor(this, action); }
		public DataTemplate ColorDialogServiceTemplate {
			get { return (DataTemplate)GetValue(ColorDialogServiceTemplateProperty); }
			set { SetValue(ColorDialogServiceTemplateProperty, value); }
		}
		public static readonly DependencyProperty ColorDialogServiceTemplateProperty;
		static readonly Action<PaletteCollectionUITypeEditor, Action<ICustomDialogService>> colorDialogServiceAccessor;
		#endregion

		/// <summary>
		/// Any exception from renaming or re-registering, including a null palette or repository,
		/// is swallowed. The notification below is raised either way, so bound text re-reads
		/// whatever name the palette actually holds.
		/// </summary>
		void SetName(string name) {
			try {
				IPalette palette = CurrentPalette;
				palette.SetName(name);
				IPaletteRepository p = PaletteRepository;
				p.ReRegisterPalette(CurrentPalette);
			} catch { }
			(SelectedItem as SelectionModel<Palette>).Do(model => {
				model.RaisePropertyChanged(ExpressionHelper.GetPropertyName<Palette, string>(x => x.Name));
			});
		}
		void LoadPalette() {
			DoWithOpenFileDialogService(dialog => {
				dialog.Filter = "XtraCharts Palette (*.xcp)|*.xcp|All Files (*.*)|*.*";
				if (dialog.ShowDialog()) {
					using (Stream stream = dialog.File.OpenRead()) {
						// A null result adds nothing.
						Palette palette = PaletteSerializer.LoadFromStream(null, stream);
						if (palette != null) {
							// A name that clashes with a palette already in the repository is
							// replaced by a unique one from NameGenerator before insertion.
							if (PaletteRepository.PaletteNames.Any(x => x == palette.Name))
								PaletteSerializer.SetPaletteName(palette, NameGenerator.UniqueName(palette.Name, PaletteRepository.PaletteNames));
							IPalette p = palette;
							// A loaded palette with no entries gets a default color, so the color
							// list never starts empty.
							p.AddDefaultColorIfEmpty();
							AddItem(palette);
						}
					}
				}
			});
		}
		void SavePalette() {
			DoWithSaveFileDialogService(dialog => {
				dialog.Filter = "XtraCharts Palette (*.xcp)|*.xcp|All Files (*.*)|*.*";
				dialog.DefaultFileName = CurrentPalette.Name;
				if (dialog.ShowDialog()) {
					using (Stream stream = dialog.File.OpenWrite()) {
						PaletteSerializer.SaveToStream(CurrentPalette, stream);
					}
				}
			});
		}
		bool CanSavePalette() {
			return SelectedItem != null;
		}
		void CopyPalette() {
			// The clone's name and display name are each generated against the repository's
			// current names.
			Palette palette = (Palette)CurrentPalette.Clone();
			IPalette p = palette;
			p.SetName(GeneratePaletteName());
			p.SetDisplayName(GeneratePaletteName());
			AddItem(palette);
		}
		bool CanCopyPalette() {
			return SelectedItem != null;
		}
		/// <summary>
		/// A null item produces a fresh palette from CreateItem. GetInsertIndex gives a position
		/// among user palettes, and PredefinedCount is added to it to form the model index. For
		/// example, with 3 predefined palettes and an insert index of 1, the palette goes to model
		/// position 4. The editor item at that same position is then selected.
		/// </summary>
		protected override void AddItem(object item) {
			var model = (EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, PaletteCollection, Palette>)EditableCollectionModel;
			var palette = (Palette)(item ?? CreateItem());
			int insertIndex = PaletteHelper.GetInsertIndex(PaletteRepository, palette);
			IPaletteRepository p = PaletteRepository;
			model.Insert(insertIndex + p.PredefinedCount, palette);
			SetSelected(controller.GetCollectionEditorItems().ToArray()[insertIndex + p.PredefinedCount]);
		}
		void AddColor() {
			// Appends Palette.EmptyPaletteColor to the end of the palette.
			CurrentPalette.Add(Palette.EmptyPaletteColor);
			UpdatePaletteColors();
		}
		bool CanAddColor() {
			return CurrentPalette != null && !CurrentPalette.Predefined;
		}
		void RemoveColor() {
			if (SelectedColor == null)
				return;
			// This relies on ColorViewModel.Index matching the entry's position in the palette,
			// which UpdatePaletteColors guarantees.
			CurrentPalette.RemoveAt(SelectedColor.Index);
			IPalette p = CurrentPalette;
			// Removing the only color leaves an empty palette, so a default color is put back. The
			// count stays at 1.
			p.AddDefaultColorIfEmpty();
			UpdatePaletteColors();
		}
		bool CanRemoveColor() {
			return CurrentPalette != null && !CurrentPalette.Predefined && !CurrentPalette.IsEmpty;
		}
		void ClearColors() {
			CurrentPalette.Clear();
			IPalette p = CurrentPalette;
			p.AddDefaultColorIfEmpty();
			UpdatePaletteColors();
		}
		bool CanClearColors() {
			return CurrentPalette != null && !CurrentPalette.Predefined && !CurrentPalette.IsEmpty;
		}
		void UpdatePaletteColors() {
			// The index selected before the rebuild is remembered, or 0 when no color is selected.
			int oldIndex = SelectedColor.Return(x => x.Index, () => 0);
			int cindex = 0;
			paletteColors.Clear();
			foreach (PaletteEntry c in CurrentPalette) {
				// Indexes are assigned 0, 1, 2… in palette order.
				paletteColors.Add(new ColorViewModel(cindex++, c.Color));
			}
			SetSelectedColor(oldIndex);
		}
		/// <summary>
		/// If the old index is past the end, the last color is selected. For example, when the
		/// color at index 4 of 5 is removed, oldIndex is 4, the count is 4, and index 3 gets
		/// selected. Index 0 falls through to FirstOrDefault. An empty list gives null.
		/// </summary>
		void SetSelectedColor(int oldIndex) {
			if (oldIndex >= paletteColors.Count) {
				SelectedColor = paletteColors.LastOrDefault();
				return;
			}
			if (oldIndex > 0 && oldIndex < paletteColors.Count) {
				SelectedColor = paletteColors.ElementAt(oldIndex);
				return;
			}
			SelectedColor = paletteColors.FirstOrDefault();
		}
		string GeneratePaletteName() {
			// The localized base palette name is made unique against the names already in the
			// repository.
			return NameGenerator.UniqueName(ChartLocalizer.GetString(ChartStringId.PaletteName), PaletteRepository.PaletteNames);
		}
		Palette CreatePalette(string name) {
			IPalette p = new Palette(name);
			p.AddDefaultColorIfEmpty();
			return (Palette)p;
		}
		void OpenColorDialog(MouseButtonEventArgs e) {
			// Only a double-click opens the dialog, and predefined palettes are left unedited.
			if (e.ClickCount != 2 || CurrentPalette.Predefined)
				return;
			DoWithColorDialogService(dialog => {
				// The dialog edits SelectedColor in place. When it is accepted, the chosen color
				// is written to both Color and Color2 of the matching entry before the list is
				// rebuilt.
				if (dialog.ShowDialog("Color", SelectedColor)) {
					CurrentPalette[SelectedColor.Index].Color = SelectedColor.Color;
					CurrentPalette[SelectedColor.Index].Color2 = SelectedColor.Color;
					UpdatePaletteColors();
				}
			});
		}
		protected override void OnSelectedItemChanged() {
			base.OnSelectedItemChanged();
			// Clearing the selection leaves PaletteColors as it was. Any other selection rebuilds
			// the list for the new palette.
			if (SelectedItem == null)
				return;
			UpdatePaletteColors();
		}
		public override object CreateItem() {
			return CreatePalette(GeneratePaletteName());
		}
		protected override bool CanExecuteRemoveItemCommand() {
			if (base.CanExecuteRemoveItemCommand())
				return CurrentPalette.Return(x => !x.Predefined, () => false);
			return false;
		}
	}
}
