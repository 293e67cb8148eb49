/*
 * Checks the GUI base classes without any view. It covers property-change notification in
 * ViewModel, loading and cancelling in ViewModelCollectionWithDataLoader, tile sizes in
 * ImageSizeViewModel and CommandAdapter. NamedViewModel exposes the protected notify methods and
 * records what reaches AfterPropertyChanged. FixedCommand records its last parameter and always
 * refuses to execute. Listen collects property names in the order the events are raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Commands;
using TORMENEX.GUI.ViewModels;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The parts of TORMENEX.GUI that load under Mono: those that need PresentationFramework
    /// (the views and controls) do not.
    /// </summary>
    public class GuiTests
    {
        class NamedViewModel : ViewModel
        {
            public readonly List<string> After = new List<string>();

            /// <summary>
            /// The setter ignores its value and passes no name, yet the test expects the event
            /// under Caption.
            /// </summary>
            public string Caption { set { OnPropertyChanged(); } }
            public void Notify(string name) { NotifyPropertyChanged(name); }
            public void Raise(string name) { RaisePropertyChanged(name); }

            protected override void AfterPropertyChanged(PropertyChangedEventArgs args)
            {
                After.Add(args.PropertyName);
            }
        }

        class FixedCommand : Command
        {
            public object Executed;
            /// <summary>
            /// Always false, so any true answer CommandAdapter gives must come from its own
            /// predicate.
            /// </summary>
            public override bool CanExecute(object parameter) { return false; }
            public override void Execute(object parameter) { Executed = parameter; }
        }

        static List<string> Listen(INotifyPropertyChanged model)
        {
            var names = new List<string>();
            model.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public void ViewModelRaisesUnderAllThreeNamesAndMarksItselfChanged()
        {
            var model = new NamedViewModel();
            var names = Listen(model);

            model.Caption = "x";
            model.Notify("Size");
            model.Raise("Status");

            Assert.True(model.IsChanged);
            // IsChanged is raised once, ahead of Caption, when the first change marks the model.
            // All three notify methods produce the same event, and AfterPropertyChanged sees
            // exactly the same sequence.
            Assert.Equal(new[] { "IsChanged", "Caption", "Size", "Status" }, names);
            Assert.Equal(names, model.After);
            Assert.True(new ViewModelCollection { IsChanged = true }.IsChanged);
        }

        [Fact]
        public void ListWhoseLoadFailsOrIsCancelledIsNoLongerLoading()
        {
            // The loader throws. Load is expected to return without the exception reaching the
            // test and to leave IsLoading false.
            var failing = new ViewModelCollectionWithDataLoader((filter, token) => { throw new InvalidOperationException(); });
            failing.Load();
            Assert.False(failing.IsLoading);

            var loading = new ManualResetEventSlim();
            // loading is set as soon as the loader runs, so Cancel arrives during the 300 ms
            // sleep. The 500 ms wait outlasts that sleep before IsLoading is checked.
            var cancelled = new ViewModelCollectionWithDataLoader((filter, token) => { loading.Set(); Thread.Sleep(300); return null; });
            cancelled.AsyncLoad();
            Assert.True(loading.Wait(5000));
            cancelled.Cancel();
            Thread.Sleep(500);
            Assert.False(cancelled.IsLoading);
        }

        [Fact]
        public void LockedViewModelStaysUnchangedOrSilent()
        {
            // With IsChanged locked, Raise still sends Status but neither sets IsChanged nor
            // raises an event for it.
            var model = new NamedViewModel { LockIsChangedPropertyModifyingAndEventRaisingForIt = true };
            var names = Listen(model);
            model.Raise("Status");
            Assert.False(model.IsChanged);
            Assert.Equal(new[] { "Status" }, names);

            // LockNotifyPropertyChanged silences events altogether, so Size is never added and
            // only Status remains.
            model.LockNotifyPropertyChanged = true;
            model.Raise("Size");
            Assert.Single(names);
        }

        [Fact]
        public void WidthChangedHandlersSeeTheNewTileSizes()
        {
            var sizes = new ImageSizeViewModel();
            // The default tile width is 276. Setting Multiplier to 1.0 raises WidthChanged, and
            // the handler already reads 325 by 227, so the sizes are updated before the event
            // fires.
            Assert.Equal(276, sizes.TileWidth);
            int tileWidth = 0, tileHeight = 0;
            sizes.WidthChanged += width => { tileWidth = sizes.TileWidth; tileHeight = sizes.TileHeight; };

            sizes.Multiplier = 1.0;

            Assert.Equal(325, tileWidth);
            Assert.Equal(227, tileHeight);
        }

        [Fact]
        public void CommandAdapterDecidesByItsPredicateAndRunsTheNestedCommand()
        {
            var nested = new FixedCommand();
            var adapter = new CommandAdapter(nested, parameter => parameter != null);
            int changes = 0;
            adapter.CanExecuteChanged += (s, e) => changes++;

            Assert.True(adapter.CanExecute("item"));
            Assert.False(adapter.CanExecute(null));
            adapter.Execute("item");
            // Called once, so the handler counts exactly one change.
            adapter.RaiseCanExecuteChanged();

            Assert.Equal("item", nested.Executed);
            Assert.Equal(1, changes);
        }
    }
}
