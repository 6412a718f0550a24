/*
 * Extends the standard designer host and service container contracts with component naming: it
 * checks given names and creates valid ones.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions {
	public interface IReportDesignerHost : IDesignerHost, IServiceContainer {
		void ValidateName(String name);
		Boolean IsValidName(IComponent component, String name);
		String CreateValidName(IComponent component);
		String CreateValidName(Type type);
	}
}
