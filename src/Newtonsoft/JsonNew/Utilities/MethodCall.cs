/*
 * Delegate that takes a target of type T and a params argument array and returns TResult.
 */
namespace Newtonsoft.JsonNew.Utilities
{
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
