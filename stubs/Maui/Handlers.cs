// Stand-in for Microsoft.Maui.Core (not served here): views, property mappers and view handlers. A handler registered with
// ConfigureMauiHandlers is made for a view when its page is shown, makes its platform view and runs every mapping on it,
// then a property's mapping again when that property changes.
using Android.Content;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui
{
    public interface IView
    {
    }

    public interface IActivationState
    {
    }

    public class PropertyMapper
    {
        internal readonly Dictionary<string, Action<object, object>> Mappings = new();

        public PropertyMapper(params PropertyMapper[] chained)
        {
            foreach (var mapper in chained)
                foreach (var mapping in mapper.Mappings) Mappings[mapping.Key] = mapping.Value;
        }
    }

    public class PropertyMapper<TVirtualView, TViewHandler>(params PropertyMapper[] chained) : PropertyMapper(chained)
    {
        public Action<TViewHandler, TVirtualView> this[string key]
        {
            set => Mappings[key] = (handler, view) => value((TViewHandler)handler, (TVirtualView)view);
        }
    }
}

namespace Microsoft.Maui.Handlers
{
    public abstract class ViewHandler(PropertyMapper mapper)
    {
        /// <summary>
        /// Empty here; MAUI's ViewMapper maps the common view properties, such as opacity and
        /// visibility.
        /// </summary>
        public static readonly PropertyMapper ViewMapper = new();

        public Context? Context { get; private set; }

        internal void Connect(View view)
        {
            Context = MauiAppCompatActivity.Current;
            MakePlatformView();
            foreach (var mapping in mapper.Mappings.Values) mapping(this, view);
            view.PropertyChanged += (_, e) =>
            {
                if (mapper.Mappings.TryGetValue(e.PropertyName!, out var mapping)) mapping(this, view);
            };
        }

        private protected abstract void MakePlatformView();
    }

    public abstract class ViewHandler<TVirtualView, TPlatformView>(PropertyMapper mapper) : ViewHandler(mapper)
        where TVirtualView : class, IView where TPlatformView : class
    {
        public TPlatformView PlatformView { get; private set; } = null!;

        protected abstract TPlatformView CreatePlatformView();

        protected virtual void DisconnectHandler(TPlatformView platformView)
        {
        }

        private protected override void MakePlatformView() => PlatformView = CreatePlatformView();
    }
}
