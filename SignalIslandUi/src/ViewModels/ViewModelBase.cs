/*
 * Base for WPF view models. It raises PropertyChanged using names taken from lambda expressions,
 * and it wraps the derived Resume and Suspend hooks so that failures are logged and reported as
 * false. It also resolves a preference manager lazily; when either window-dimension preference
 * changes, PropertyChanged is raised for IsSmallView.
 */
using SignalIslandCommon;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SignalIslandUi.ViewModels
{
    public abstract class ViewModelBase<T> : INotifyPropertyChanged
    {
        private IPreferenceManager prefManager = null;

        public abstract void Resume();

        public abstract void Suspend();

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Double-checked locking on semaphor means the manager is resolved from IoC and its
        /// PreferenceChanged handler is subscribed only once per instance, even with concurrent
        /// first reads.
        /// </summary>
        public IPreferenceManager PreferenceManager
        {
            get
            {
                if(prefManager == null)
                {
                    lock(semaphor)
                    {
                        if(prefManager == null)
                        {
                            prefManager = IoC.Resolve<IPreferenceManager>();
                            prefManager.PreferenceChanged +=
                                new PreferenceChangedDelegate(prefManager_PreferenceChanged);
                        }
                    }
                }

                return prefManager;
            }
        }

        /// <summary>
        /// True only when both dimension preferences can be read and the saved strings are equal; a
        /// missing preference gives false.
        /// </summary>
        public bool IsSmallView
        {
            get
            {
                string savedSmallDims, savedCurrentDims;
                return (PreferenceManager.TryRead<string>("CurrentWindowDimensions", out savedCurrentDims)
                        && PreferenceManager.TryRead<string>("SmallWindowDimensions", out savedSmallDims)
                        && savedSmallDims == savedCurrentDims);
            }
        }

        public delegate void UpdateDelegate();

        /// <summary>
        /// Exceptions from the derived Resume are logged and turned into a false return instead of
        /// propagating.
        /// </summary>
        public bool TryResume()
        {
            try
            {
                Resume();
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "ViewModelBase::TryResume");
                return false;
            }
        }

        /// <summary>
        /// Mirrors TryResume: exceptions from Suspend are logged, and the method returns false.
        /// </summary>
        public bool TrySuspend()
        {
            try
            {
                Suspend();
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "ViewModelBase::TrySuspend");
                return false;
            }
        }

        public string PropName(Expression<Func<T, object>> exp)
        {
            return GetPropertyName(exp);
        }

        #endregion

        #region internal members

        private object semaphor = new object();
        
        protected ViewModelBase()
        {
        }

        /// <summary>
        /// Raises PropertyChanged once per expression, in the order given; an expression that
        /// resolves to no property raises with an empty name.
        /// </summary>
        protected void NotifyPropertyChanged(params Expression<Func<T, object>>[] exps)
        {
            foreach (var item in exps)
            {
                var propertyName = GetPropertyName(item);
                NotifyPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// The delegate runs first, so listeners see the updated value when the event is raised.
        /// </summary>
        public void UpdateValue(UpdateDelegate updateDelegate, string propertyName)
        {
            updateDelegate();
            NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// Only the two dimension preferences that IsSmallView compares trigger a notification;
        /// other preference changes are ignored.
        /// </summary>
        private void prefManager_PreferenceChanged(object sender, PreferenceChangedEventArgs e)
        {
            var preferencesAffectingIsSmallView = new string[] { "CurrentWindowDimensions", "SmallWindowDimensions" };
            if (preferencesAffectingIsSmallView.Contains(e.PreferenceName)) NotifyPropertyChanged("IsSmallView");
        }

        /// <summary>
        /// For a value-type property, such as x =&gt; x.Count, the lambda body is a Convert
        /// UnaryExpression, so its operand is unwrapped. A reference-type property gives a
        /// MemberExpression directly. A field, a method call, or any other body shape returns an
        /// empty string.
        /// </summary>
        protected string GetPropertyName(Expression<Func<T, object>> exp)
        {
            try
            {
                /* Reflect out the PropertyName, so we can raise PropertyChanged properly */
                UnaryExpression ubody = exp.Body as UnaryExpression;
                MemberExpression mexp = null;
                if (ubody == null) mexp = exp.Body as MemberExpression;
                else mexp = ubody.Operand as MemberExpression;

                if (mexp == null)
                {
                    Logging.LogError("Error finding property name from expression");
                    return String.Empty;
                }

                PropertyInfo p = mexp.Member as PropertyInfo;

                if (mexp != null && p != null)
                    return p.Name;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "Exception reflecting out property");
            }

            return String.Empty;
        }

        /// <summary>
        /// With no subscribers, this does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
