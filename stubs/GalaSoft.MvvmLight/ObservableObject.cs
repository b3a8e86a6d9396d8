// Stand-in for MVVM Light's ObservableObject (MVVM Light is not served by any package registry).
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GalaSoft.MvvmLight
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the property that the expression names, as in () => Name.</summary>
        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression?.Body as MemberExpression;
            if (body == null) return;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(body.Member.Name));
        }
    }

    /// <summary>Stand-in for MVVM Light's ViewModelBase: a plain base of the view models.</summary>
    public class ViewModelBase : ObservableObject
    {
    }
}
