/*
 * Command subclasses. The non-generic one only forwards its constructors to Command. The generic
 * one wraps typed delegates in object-taking ones that test the parameter's runtime type first. A
 * parameter of the wrong type makes execute do nothing and CanExecute return false, instead of
 * causing a cast exception.
 */
using System;
using Xamarin.Forms;
using System.Reflection;
using System.Windows.Input;

namespace xpulsar
{
    public class ExtendedCommand : Command
    {
        public ExtendedCommand(Action<object> execute) : base(execute) { }
        public ExtendedCommand(Action execute) : base(execute) { }
        public ExtendedCommand(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute) { }
        public ExtendedCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute) { }
    }

    public class ExtendedCommand<T> : Command, ICommand<T>, ICommand
    {
        public ExtendedCommand(Action<T> execute) : base((o) =>
        {
            if (IsValidParameter(o))
            {
                execute((T)o);
            }
        })
        {
            // The base receives a non-null wrapper, so a null execute is only caught here, when
            // the command is built rather than when it runs.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
        }

        public ExtendedCommand(Action<T> execute, Func<T, bool> canExecute) : base((o) =>
        {
            if (IsValidParameter(o))
            {
                execute((T)o);
            }
        }, (o) => (IsValidParameter(o) && canExecute((T)o)))
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            if (canExecute == null)
            {
                throw new ArgumentNullException("canExecute");
            }
        }

        /// <summary>
        /// Examples: T=int with null gives false, T=int? with null gives true, T=string with null
        /// gives true, and T=int with "5" gives false.
        /// </summary>
        static bool IsValidParameter(object o)
        {
            // Check whether the supplied parameter is null
            if (o == null)
            {
                Type typeInfo = typeof(T);

                // Check if this type is a Nullable Type
                if (Nullable.GetUnderlyingType(typeInfo) != null)
                {
                    // Nullable Type can be null so proceed further
                    return true;
                }
                else
                {
                    return !typeInfo.GetTypeInfo().IsValueType;
                }
            }

            return o is T;
        }
    }
}
