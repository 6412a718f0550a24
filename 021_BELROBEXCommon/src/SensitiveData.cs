namespace BELROBEX.Common
{
    /// <summary>
    /// A value that must not be shown or logged in clear (a key, a password) passed as a parameter of
    /// an error code: its text form hides the value.
    /// </summary>
    public class SensitiveData<T>
    {
        public SensitiveData(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public override string ToString()
        {
            return "*****";
        }
    }
}
