/*
 * Base class for view models that raises PropertyChanged. SetProperty writes the backing field and
 * raises the event only when EqualityComparer<T>.Default finds the value different, then returns
 * whether it changed. The property name comes from CallerMemberName or from a lambda such as () =>
 * Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace FenneNia.Infrastructure.MVVM
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> propertyExpression)
        {
            return SetProperty(ref storage, value, PropertyName(propertyExpression));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(PropertyName(propertyExpression));
        }

        private static string PropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a lambda whose body is a direct member access works; any other body fails the
            // cast with InvalidCastException.
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}
