/*
 * Sets up Caliburn.Micro's dependency injection and startup. The word services, the word client
 * and the framework services are registered as singletons, and classes whose names end in
 * "ViewModel" get a new instance per request. ShellViewModel is shown as the root window at
 * startup. Every framework lookup (get, get all, build up) goes to the same SimpleContainer.
 */
using Caliburn.Micro;
using Alvavel.ConverterTool.Abstract;
using Alvavel.ConverterTool.Clients;
using Alvavel.ConverterTool.Services;
using Alvavel.ConverterTool.ViewModels;
using System.Linq;
using System.Windows;

namespace Alvavel.ConverterTool
{
    public class Bootstrapper : BootstrapperBase
    {
        private SimpleContainer _container = new SimpleContainer();

        public Bootstrapper() : base(true)
        {
            Initialize();
        }

        protected override void Configure()
        {
            // Registering the container with itself lets resolved classes take SimpleContainer as
            // a constructor dependency.
            _container.Instance(_container);
            _container
                .Singleton<IWindowManager, WindowManager>()
                .Singleton<IEventAggregator, EventAggregator>()
                .Singleton<IWordClient, WordClient>()
                .Singleton<IWordService, WordService>()
                .Singleton<IWordFormsService, WordFormsService>();

            // Each matching class is keyed by its full type name, so every resolve builds a fresh
            // object. For example, AddWordDetailsViewModel is built anew each time, with the
            // singleton IWordClient passed to its constructor.
            GetType().Assembly.GetTypes()
                .Where(type => type.IsClass)
                .Where(type => type.Name.EndsWith("ViewModel"))
                .ToList()
                .ForEach(viewModelType => _container.RegisterPerRequest(viewModelType, viewModelType.ToString(), viewModelType));
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            DisplayRootViewFor<ShellViewModel>();
        }

        protected override object GetInstance(System.Type serviceType, string key)
        {
            return _container.GetInstance(serviceType, key);
        }

        protected override System.Collections.Generic.IEnumerable<object> GetAllInstances(System.Type serviceType)
        {
            return _container.GetAllInstances(serviceType);
        }

        protected override void BuildUp(object instance)
        {
            _container.BuildUp(instance);
        }
    }
}
