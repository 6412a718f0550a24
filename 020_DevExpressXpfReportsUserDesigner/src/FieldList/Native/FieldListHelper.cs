/*
 * Classifies field list nodes by their TypeSpecifics value: one check tells whether a node is a
 * calculated field, and the other finds the list node that holds a given node.
 */
using System.Collections.Generic;
using DevExpress.Data.Browsing.Design;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList.Native {
	public static class FieldListHelper {
		public static bool IsCalculatedFieldNode(FieldListNodeBase node) {
			if (node.TypeSpecifics == TypeSpecifics.CalcString || 
				node.TypeSpecifics == TypeSpecifics.CalcInteger || 
				node.TypeSpecifics == TypeSpecifics.CalcBool || 
				node.TypeSpecifics == TypeSpecifics.CalcFloat || 
				node.TypeSpecifics == TypeSpecifics.CalcGuid ||
				node.TypeSpecifics == TypeSpecifics.CalcDefault ||
				node.TypeSpecifics == TypeSpecifics.CalcDate)
				return true;			
			return false;
		}
		/// <summary>
		/// A List or ListOfParameters node is its own container. Any other node, such as a field
		/// inside a list, yields its Parent.
		/// </summary>
		public static FieldListNodeBase GetContainer(FieldListNodeBase node) {
			if (node.TypeSpecifics == TypeSpecifics.List || node.TypeSpecifics == TypeSpecifics.ListOfParameters)
				return node;
			return node.Parent;
		}		
	}
}
