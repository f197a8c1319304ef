/*
 * Registers the services with Ninject. It creates one shared instance each of the layout
 * repository, command manager, SimConnect adapter and simulator state. It also binds an
 * IKeypadWindowFactory whose implementation the factory extension generates.
 */
using Ninject.Extensions.Factory;
using Ninject.Modules;
using BelnoBex.FlightSimulation.FsKeypad.Commands;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Windows;

namespace BelnoBex.FlightSimulation.FsKeypad
{
    public class ContainerBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<ILayoutRepository>().To<LayoutRepository>().InSingletonScope();
            Bind<ICommandManager>().To<CommandManager>().InSingletonScope();
            Bind<ISimAdapter>().To<SimConnectSimAdapter>().InSingletonScope();
            Bind<SimulatorState>().ToSelf().InSingletonScope();

            Bind<IKeypadWindowFactory>().ToFactory();
        }
    }
}
