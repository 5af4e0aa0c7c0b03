using System;

namespace Se.AlteTec
{
    /// <summary>
    /// An ambient instance of <typeparamref name="T"/> for the code that runs inside a using block:
    /// <c>using (new Context&lt;T&gt;(instance)) { ... Context&lt;T&gt;.CurrentInstance ... }</c>.
    /// Contexts nest; disposing one makes the enclosing context current again. Each thread has
    /// its own current context.
    /// </summary>
    public class Context<T> : IDisposable
    {
        [ThreadStatic]
        private static Context<T> _currentContext;

        private readonly T _instance;
        private readonly Context<T> _previousContext;

        public Context(T instance)
        {
            _instance = instance;
            _previousContext = _currentContext;
            _currentContext = this;
        }

        public T Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The innermost context of this thread, or null when none is open.
        /// </summary>
        public static Context<T> CurrentContext
        {
            get { return _currentContext; }
        }

        /// <summary>
        /// The instance of the current context, or the default of T when none is open.
        /// </summary>
        public static T CurrentInstance
        {
            get { return _currentContext != null ? _currentContext._instance : default(T); }
        }

        public void Dispose()
        {
            if (_currentContext == this)
            {
                _currentContext = _previousContext;
            }
        }
    }
}
