// A small working replacement of ReactiveUI's legacy ReactiveList and CreateDerivedCollection, which
// no ReactiveUI of the version used ships. It holds what the analyzer calls and is used on every OS.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace ReactiveUI.Legacy
{
    public interface IReadOnlyReactiveList<out T> : IReadOnlyList<T>
    {
    }

    public interface IReactiveList<T> : IReadOnlyReactiveList<T>
    {
        /// <summary>
        /// Changes of the list itself: items added, removed, replaced or cleared.
        /// </summary>
        IObservable<NotifyCollectionChangedEventArgs> Changed { get; }

        /// <summary>
        /// The item whose property changed, while ChangeTrackingEnabled is on.
        /// </summary>
        IObservable<T> ItemChanged { get; }

        /// <summary>
        /// Until the result is disposed, neither Changed nor ItemChanged fires; the end of the
        /// outermost suppression then publishes a Reset on Changed.
        /// </summary>
        IDisposable SuppressChangeNotifications();
    }

    /// <summary>
    /// An observable collection (bound lists update, Count raises PropertyChanged) that also
    /// reports its changes as observables.
    /// </summary>
    public class ReactiveList<T> : ObservableCollection<T>, IReactiveList<T>
    {
        private readonly Subject<NotifyCollectionChangedEventArgs> _changed = new Subject<NotifyCollectionChangedEventArgs>();
        private readonly Subject<T> _itemChanged = new Subject<T>();
        private bool _changeTrackingEnabled;
        private int _suppressions;

        public ReactiveList()
        {
        }

        public ReactiveList(IEnumerable<T> items) : base(items)
        {
        }

        public IObservable<NotifyCollectionChangedEventArgs> Changed => _changed;

        public IObservable<T> ItemChanged => _itemChanged;

        public bool ChangeTrackingEnabled
        {
            get => _changeTrackingEnabled;
            set
            {
                if (value == _changeTrackingEnabled)
                    return;
                _changeTrackingEnabled = value;
                foreach (var item in this)
                    Track(item, value);
            }
        }

        public IDisposable SuppressChangeNotifications()
        {
            _suppressions++;
            return Disposable.Create(() =>
            {
                if (--_suppressions == 0)
                    _changed.OnNext(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                Track(item, false);
            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (T item in e.OldItems ?? Array.Empty<T>())
                Track(item, false);
            foreach (T item in e.NewItems ?? Array.Empty<T>())
                Track(item, _changeTrackingEnabled);
            base.OnCollectionChanged(e);
            if (_suppressions == 0)
                _changed.OnNext(e);
        }

        private void Track(T item, bool track)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
                if (track)
                    notifying.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_suppressions == 0)
                _itemChanged.OnNext((T)sender);
        }
    }

    public static class ReactiveListExtensions
    {
        /// <summary>
        /// The selected items of the source items that pass the filter, in source order. The list is
        /// rebuilt whenever the source or one of its items changes, so the filter keeps holding.
        /// </summary>
        public static IReadOnlyReactiveList<TNew> CreateDerivedCollection<T, TNew>(this IReactiveList<T> source,
            Func<T, TNew> selector, Func<T, bool> filter)
        {
            var derived = new ReactiveList<TNew>();
            void Rebuild()
            {
                derived.Clear();
                foreach (var item in source.Where(filter))
                    derived.Add(selector(item));
            }

            Rebuild();
            source.Changed.Subscribe(_ => Rebuild());
            source.ItemChanged.Subscribe(_ => Rebuild());
            return derived;
        }
    }
}
