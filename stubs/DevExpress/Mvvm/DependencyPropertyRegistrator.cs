// Stand-in for DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<T>: registers WPF dependency
// properties (plain, read-only, attached, added owners), their metadata overrides and default style keys,
// taking the property names from lambdas, with typed change callbacks.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm.UI.Native
{
    public class DependencyPropertyRegistrator<T> where T : DependencyObject
    {
        static readonly DependencyProperty DefaultStyleKeyProperty = (DependencyProperty)typeof(FrameworkElement)
            .GetField("DefaultStyleKeyProperty", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

        DependencyProperty lastProperty;

        DependencyPropertyRegistrator() { }

        // The property registered last, for callers that assign the chain to their property field.
        public static implicit operator DependencyProperty(DependencyPropertyRegistrator<T> registrator)
        {
            return registrator.lastProperty;
        }

        public static DependencyPropertyRegistrator<T> New()
        {
            return new DependencyPropertyRegistrator<T>();
        }

        public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            TProperty defaultValue = default(TProperty), FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            return Register(property, out propertyField, defaultValue, (PropertyChangedCallback)null, frameworkOptions);
        }

        public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            TProperty defaultValue, Action<T> changedCallback, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            return Register(property, out propertyField, defaultValue, ToCallback(changedCallback), frameworkOptions);
        }

        public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            TProperty defaultValue, Action<T, DependencyPropertyChangedEventArgs> changedCallback, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            return Register(property, out propertyField, defaultValue, ToCallback(changedCallback), frameworkOptions);
        }

        public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            TProperty defaultValue, Action<T, TProperty, TProperty> changedCallback, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            return Register(property, out propertyField, defaultValue,
                ToCallback(changedCallback == null ? null : (Action<T, DependencyPropertyChangedEventArgs>)((d, e) => changedCallback(d, (TProperty)e.OldValue, (TProperty)e.NewValue))),
                frameworkOptions);
        }

        DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            TProperty defaultValue, PropertyChangedCallback callback, FrameworkPropertyMetadataOptions? frameworkOptions)
        {
            propertyField = DependencyProperty.Register(ExpressionHelper.GetPropertyName(property), typeof(TProperty), typeof(T),
                CreateMetadata(defaultValue, callback, frameworkOptions));
            lastProperty = propertyField;
            return this;
        }

        public DependencyPropertyRegistrator<T> RegisterReadOnly<TProperty>(Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyFieldKey,
            out DependencyProperty propertyField, TProperty defaultValue, Action<T> changedCallback = null, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            return RegisterReadOnly(property, out propertyFieldKey, out propertyField, defaultValue, ToCallback(changedCallback), frameworkOptions);
        }

        public DependencyPropertyRegistrator<T> RegisterReadOnly<TProperty>(Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyFieldKey,
            out DependencyProperty propertyField, TProperty defaultValue, FrameworkPropertyMetadataOptions frameworkOptions)
        {
            return RegisterReadOnly(property, out propertyFieldKey, out propertyField, defaultValue, (PropertyChangedCallback)null, frameworkOptions);
        }

        internal DependencyPropertyRegistrator<T> RegisterReadOnly<TProperty>(Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyFieldKey,
            out DependencyProperty propertyField, TProperty defaultValue, PropertyChangedCallback callback, FrameworkPropertyMetadataOptions? frameworkOptions)
        {
            propertyFieldKey = DependencyProperty.RegisterReadOnly(ExpressionHelper.GetPropertyName(property), typeof(TProperty), typeof(T),
                CreateMetadata(defaultValue, callback, frameworkOptions));
            propertyField = lastProperty = propertyFieldKey.DependencyProperty;
            return this;
        }

        // The name comes from the Get accessor the lambda calls: GetShowToolTips(d) registers ShowToolTips.
        public DependencyPropertyRegistrator<T> RegisterAttached<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> getMethodCall, out DependencyProperty propertyField,
            TProperty defaultValue, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            MethodCallExpression call = getMethodCall.Body as MethodCallExpression;
            if (call == null || !call.Method.Name.StartsWith("Get", StringComparison.Ordinal))
                throw new ArgumentException("Expression must call the property's Get method", "getMethodCall");
            propertyField = DependencyProperty.RegisterAttached(call.Method.Name.Substring(3), typeof(TProperty), typeof(T),
                CreateMetadata(defaultValue, null, frameworkOptions));
            lastProperty = propertyField;
            return this;
        }

        public DependencyPropertyRegistrator<T> AddOwner<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField,
            DependencyProperty sourceProperty, TProperty defaultValue, FrameworkPropertyMetadataOptions? frameworkOptions = null)
        {
            propertyField = lastProperty = sourceProperty.AddOwner(typeof(T), CreateMetadata(defaultValue, null, frameworkOptions));
            return this;
        }

        public DependencyPropertyRegistrator<T> OverrideDefaultStyleKey()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(typeof(T)));
            return this;
        }

        public DependencyPropertyRegistrator<T> OverrideMetadata(DependencyProperty property, Action<T> changedCallback)
        {
            property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(ToCallback(changedCallback)));
            return this;
        }

        public DependencyPropertyRegistrator<T> OverrideMetadata<TProperty>(DependencyProperty property, TProperty defaultValue, Action<T> changedCallback = null)
        {
            property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(defaultValue, ToCallback(changedCallback)));
            return this;
        }

        // The property keeps the given value on T whatever is set.
        public DependencyPropertyRegistrator<T> FixPropertyValue<TProperty>(DependencyProperty property, TProperty value)
        {
            property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(value, null, (d, baseValue) => value));
            return this;
        }

        // A DataTemplate property whose template makes a service; the accessor runs an action on that
        // service while it is attached to the element.
        public DependencyPropertyRegistrator<T> RegisterServiceTemplateProperty<TService>(Expression<Func<T, DataTemplate>> property,
            out DependencyProperty propertyField, out Action<T, Action<TService>> serviceAccessor, Action<T> templateChangedCallback = null) where TService : class
        {
            Register(property, out propertyField, null, templateChangedCallback);
            DependencyProperty templateProperty = propertyField;
            serviceAccessor = (owner, action) => AssignableServiceHelper2<T, TService>.DoServiceAction(owner, (DataTemplate)owner.GetValue(templateProperty), action);
            return this;
        }

        static PropertyMetadata CreateMetadata<TProperty>(TProperty defaultValue, PropertyChangedCallback callback, FrameworkPropertyMetadataOptions? frameworkOptions)
        {
            return frameworkOptions.HasValue
                ? new FrameworkPropertyMetadata(defaultValue, frameworkOptions.Value, callback)
                : new PropertyMetadata(defaultValue, callback);
        }

        static PropertyChangedCallback ToCallback(Action<T> changedCallback)
        {
            return changedCallback == null ? null : new PropertyChangedCallback((d, e) => changedCallback((T)d));
        }

        internal static PropertyChangedCallback ToCallback(Action<T, DependencyPropertyChangedEventArgs> changedCallback)
        {
            return changedCallback == null ? null : new PropertyChangedCallback((d, e) => changedCallback((T)d, e));
        }
    }

    public static class ServiceTemplatePropertyRegistrator
    {
        public static DependencyPropertyRegistrator<T> RegisterServiceTemplateProperty<T, TService>(this DependencyPropertyRegistrator<T> registrator,
            Expression<Func<T, DataTemplate>> property, out DependencyProperty propertyField, out Action<T, Action<TService>> serviceAccessor,
            Action<T> templateChangedCallback = null)
            where T : DependencyObject where TService : class
        {
            return registrator.RegisterServiceTemplateProperty(property, out propertyField, out serviceAccessor, templateChangedCallback);
        }
    }

    // RegisterReadOnly with a (d, e) change callback; an extension so that a null callback picks the Action<T> form.
    public static class DependencyPropertyRegistratorExtensions
    {
        public static DependencyPropertyRegistrator<T> RegisterReadOnly<T, TProperty>(this DependencyPropertyRegistrator<T> registrator,
            Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyFieldKey, out DependencyProperty propertyField,
            TProperty defaultValue, Action<T, DependencyPropertyChangedEventArgs> changedCallback, FrameworkPropertyMetadataOptions? frameworkOptions = null)
            where T : DependencyObject
        {
            return registrator.RegisterReadOnly(property, out propertyFieldKey, out propertyField, defaultValue,
                DependencyPropertyRegistrator<T>.ToCallback(changedCallback), frameworkOptions);
        }
    }

    // Makes the service from the template, attaches it to the owner for the action and detaches it after.
    public static class AssignableServiceHelper2<TOwner, TService> where TOwner : DependencyObject where TService : class
    {
        public static void DoServiceAction(TOwner owner, DataTemplate template, Action<TService> action)
        {
            object content = template?.LoadContent();
            TService service = content as TService;
            if (service == null)
                throw new InvalidOperationException("The template does not make a " + typeof(TService).Name);
            Interactivity.Behavior behavior = content as Interactivity.Behavior;
            if (behavior == null)
            {
                action(service);
                return;
            }
            Interactivity.Interaction.GetBehaviors(owner).Add(behavior);
            try
            {
                action(service);
            }
            finally
            {
                Interactivity.Interaction.GetBehaviors(owner).Remove(behavior);
            }
        }
    }

    // A control whose default style is the one keyed by its own type.
    public class Control<T> : System.Windows.Controls.Control where T : Control<T>
    {
        public Control()
        {
            DefaultStyleKey = typeof(T);
        }
    }
}
