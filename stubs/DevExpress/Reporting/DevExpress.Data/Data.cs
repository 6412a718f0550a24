// Stands in for DevExpress.Data (data containers, data browsing and design-time binding, wizard services and
// utilities), as the report designer's own classes use it. Plain: members keep their values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public interface IDataContainerBase
    {
        object DataSource { get; }
    }
}

namespace DevExpress.Data.Browsing
{
}

namespace DevExpress.Data.Browsing.Design
{
    /// <summary>A data source and a member of it, as a designer binds a property to them.</summary>
    public class DesignBinding
    {
        public DesignBinding() { }
        public DesignBinding(object dataSource, string dataMember)
        {
            DataSource = dataSource;
            DataMember = dataMember;
        }

        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
    }

    public enum TypeSpecifics
    {
        Default,
        List,
        ListSource,
        ListOfParameters,
        String,
        Integer,
        Float,
        Decimal,
        DateTime,
        Boolean,
        Guid,
        CalcDefault,
        CalcString,
        CalcInteger,
        CalcFloat,
        CalcDecimal,
        CalcDateTime,
        CalcBoolean,
        CalcGuid,
        CalcBool = CalcBoolean,
        CalcDate = CalcDateTime,
    }
}

namespace DevExpress.Data.ChartDataSources
{
    /// <summary>A data source that tells a chart which of its members are the series, arguments and values.</summary>
    public interface IChartDataSource
    {
        string SeriesDataMember { get; }
        string ArgumentDataMember { get; }
        string ValueDataMember { get; }
    }
}

namespace DevExpress.Data.Utils
{
    /// <summary>
    /// A small container: types, factories and instances are registered by the type asked for; Resolve gives the
    /// instance, the factory's result, or a new object whose constructor's parameters are resolved in turn.
    /// </summary>
    public class IntegrityContainer : IServiceProvider
    {
        readonly Dictionary<Type, Func<IServiceProvider, object>> registrations = new Dictionary<Type, Func<IServiceProvider, object>>();

        public Registration RegisterType<T>() { return RegisterType<T, T>(); }

        public Registration RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            registrations[typeof(TFrom)] = x => Create(typeof(TTo));
            return new Registration();
        }

        public Registration RegisterFactory<T>(Func<IServiceProvider, T> factory)
        {
            registrations[typeof(T)] = x => factory(x);
            return new Registration();
        }

        public Registration RegisterFactory<T>(Func<T> factory)
        {
            registrations[typeof(T)] = x => factory();
            return new Registration();
        }

        public Registration RegisterInstance<T>(T instance)
        {
            registrations[typeof(T)] = x => instance;
            return new Registration();
        }

        public T Resolve<T>() { return (T)GetService(typeof(T)); }

        public object GetService(Type serviceType)
        {
            Func<IServiceProvider, object> factory;
            if (registrations.TryGetValue(serviceType, out factory))
                return factory(this);
            return serviceType.IsAbstract || serviceType.IsInterface ? null : Create(serviceType);
        }

        protected virtual object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(x => x.HasDefaultValue && !registrations.ContainsKey(x.ParameterType) ? x.DefaultValue : GetService(x.ParameterType)).ToArray());
        }

        protected void Register(Type type, Func<IServiceProvider, object> factory) { registrations[type] = factory; }

        /// <summary>How a registration's objects live; every resolve here makes a new one.</summary>
        public class Registration
        {
            public Registration AsTransient() { return this; }
        }
    }

    public static class ServiceProviderExtensions
    {
        public static T GetService<T>(this IServiceProvider provider) { return (T)provider.GetService(typeof(T)); }
    }
}

namespace DevExpress.Data.Wizard.Services
{
    public interface IDataSourceWizardCustomizationService { }
}

namespace DevExpress.Data.Entity
{
    public interface IConnectionStringsProvider { }
}

namespace DevExpress.Utils
{
    public static class MayBeExtensions
    {
        /// <summary>The evaluator's result for a value, the fallback's for null.</summary>
        public static TResult MayBeReturn<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator, Func<TResult> fallback) where TInput : class
        {
            return input != null ? evaluator(input) : fallback();
        }
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y) : this() { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

}

namespace DevExpress.Utils.Design
{
    /// <summary>Converts the values of one enum type to and from their names.</summary>
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type enumType) : base(enumType) { }
        public Type EnumType { get { return base.EnumType; } }
    }

    public class CollectionTypeConverter : TypeConverter
    {
        public const string DisplayName = "(Collection)";
    }
}

namespace DevExpress.Office.Utils
{
}

namespace DevExpress.Xpo.DB
{

    public class DBTable
    {
        public string Name { get; set; }
    }

    public class DBStoredProcedure
    {
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public class RangeControlRange
    {
        public object Minimum { get; set; }
        public object Maximum { get; set; }
    }
}
