namespace SignalIslandUi.ViewModels
{
  using System;

  /// <summary>
  /// Helper class to wrap up a function and provide a default return value.
  /// </summary>
  /// <typeparam name="T"> The parameter type to the wrapped function.</typeparam>
  /// <typeparam name="R1">The return type of the wrapped function.</typeparam>
  public static class ExceptionHelper<T, R1>
  {
    /// <summary>
    /// Returns the default return value for the given function.
    /// </summary>
    /// <param name="func">Function to be wrapped.</param>
    /// <param name="defaultReturn">the default return value.</param>
    /// <returns>The defaultReturn value.</returns>
    public static R1 Wrap(Func<T, R1> func, R1 defaultReturn)
    {
      // func is never called; every call simply returns defaultReturn.
      return defaultReturn;
    }
  }
}
