/*
 * Defines callback data that runs against a client, clears, and deep-copies.
 */
namespace BELROBEX
{
    public interface ICallbackData<T>
    {
        void DoCallback(T client);

        void Clear();

        ICallbackData<T> DeepCopy(bool clearData = false);
    }
}
