using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    /// <summary>
    /// https://stackoverflow.com/questions/7585095/limit-rate-of-events-in-rx
    /// </summary>
    internal static class ObservableExtensions
    {
        /// <summary>
        /// At most one asyncFunc call runs at a time. Values arriving during a call collapse to the
        /// latest one, which runs once the call finishes. Only OnNext is forwarded: source
        /// completion never completes the result, and a failed asyncFunc call gives no value and
        /// never reaches the observer, while later values still run.
        /// </summary>
        public static IObservable<R> ThrottleAsync<T, R>(
            this IObservable<T> source, Func<T, Task<R>> asyncFunc)
        {
            return Observable.Create<R>(
                observer =>
                {
                    bool asyncRunning = false;
                    bool asyncRequested = false;
                    bool disposed = false;
                    T lastSourceValue;

                    IDisposable sourceSubscription =
                        source.Subscribe(sourceValue =>
                        {
                            lastSourceValue = sourceValue;
                            asyncRequested = true;

                            CheckAndProcess();
                        });

                    async void CheckAndProcess()
                    {
                        // Looping instead of recursing picks up a value that arrived while the
                        // previous call was awaited.
                        while (asyncRequested && !asyncRunning && !disposed)
                        {
                            asyncRequested = false;
                            asyncRunning = true;

                            // The continuation resumes on the captured synchronization context, if
                            // any, so the flags and OnNext run on that context.
                            R result;
                            try
                            {
                                result = await asyncFunc(lastSourceValue).ConfigureAwait(true);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            finally
                            {
                                asyncRunning = false;
                            }

                            observer.OnNext(result);
                        }
                    };

                    return Disposable.Create(() =>
                    {
                        // Set before unsubscribing so no new call starts afterwards.
                        disposed = true;
                        sourceSubscription.Dispose();
                    });
                });
        }
    }

    /// <summary>
    /// Reactive trigger, which triggers every time 'Trigger()' method is called.
    /// Does not hold or provide any type of value.
    /// 
    /// Structure, as a class is used because assigning a const property caused some problems.
    /// Can not assign, to a const properties in the class properties,
    /// if at any point those properties are updated as a result of some other i.e.
    /// mouse down, render thread as UI thread is not able to invoke the property set when
    /// const is set in the constructor giving a ContextSwitchDeadLock error.
    /// </summary>
    public class ReactiveTrigger : IObservable<Unit>
    {
        private readonly ISubject<Unit> _trigger;

        /// <summary>
        /// With true, every subscriber gets one emission immediately on subscribing; with false,
        /// only later Trigger calls emit.
        /// </summary>
        public ReactiveTrigger(bool triggerOnSubscribe = true)
        {
            if (triggerOnSubscribe)
            {
                _trigger = new BehaviorSubject<Unit>(Unit.Default);
            }
            else
            {
                _trigger =  new Subject<Unit>();
            }

        }
        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            return _trigger.Subscribe(observer);
        }

        public void Trigger()
        {
            _trigger.OnNext(Unit.Default);
        }

        /// <summary>
        /// Lets the trigger be used as an OnNext handler of any observable, such as
        /// source.Subscribe(trigger.Trigger).
        /// </summary>
        public void Trigger<T>(T ignoredValue)
        {
            Trigger();
        }
    }
}
