/*
 * Tests ThrottleAsync. While an async call is running, source values are not queued; only the
 * latest one is kept and run after the current call ends. A call that throws yields no result and
 * does not stop later values. Each test clears the synchronization context so continuations run
 * inline and every assertion can follow a release directly.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using MuSNATProcessAnalyzerGUI.Helper;
using Xunit;

namespace MuSNAT.Tests
{
    public class ObservableExtensionsTests
    {
        [Fact]
        public void ValuesArrivingDuringACallCollapseToTheLatest()
        {
            // Without a synchronization context every continuation runs as soon as its call is released.
            SynchronizationContext.SetSynchronizationContext(null);
            var source = new Subject<int>();
            var calls = new List<int>();
            var results = new List<int>();
            // Each call's TaskCompletionSource is kept so the test decides exactly when that call
            // finishes.
            var releases = new List<TaskCompletionSource<bool>>();

            using var subscription = source.ThrottleAsync(async value =>
            {
                calls.Add(value);
                var release = new TaskCompletionSource<bool>();
                releases.Add(release);
                await release.Task;
                return value * 10;
            }).Subscribe(results.Add);

            source.OnNext(1);
            source.OnNext(2);
            source.OnNext(3);
            // Values 2 and 3 arrived while call 1 was still waiting, so no second call has
            // started.
            Assert.Equal(new[] { 1 }, calls);

            releases[0].SetResult(true);
            // Releasing call 1 publishes 10 and starts a single call with 3, the latest value; 2
            // is never run.
            Assert.Equal(new[] { 1, 3 }, calls);
            Assert.Equal(new[] { 10 }, results);

            releases[1].SetResult(true);
            Assert.Equal(new[] { 10, 30 }, results);
        }

        [Fact]
        public void AFailedCallGivesNoValueAndLaterValuesStillRun()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var source = new Subject<int>();
            var results = new List<int>();

            using var subscription = source.ThrottleAsync(value => value == 1
                ? Task.FromException<int>(new InvalidOperationException("load failed"))
                : Task.FromResult(value * 10)).Subscribe(results.Add);

            source.OnNext(1);
            source.OnNext(2);
            // Value 1 fails and publishes nothing, yet value 2 still runs and gives 20.
            Assert.Equal(new[] { 20 }, results);
        }
    }
}
