/*
 * A layout view that carries an ad unit id as a bindable property, so it can be set or bound from
 * pages.
 */
namespace WarriorSmasher.SmallActions
{
    using Xamarin.Forms;
    public class AdmobControl : View
    {
        /// <summary>
        /// Defaults to an empty string and binds two-way.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create("AdUnitId", typeof(string), typeof(AdmobControl), string.Empty, BindingMode.TwoWay);

        public string AdUnitId { get { return (string)GetValue(AdUnitIdProperty); } set { SetValue(AdUnitIdProperty, value); } }
    }
}
