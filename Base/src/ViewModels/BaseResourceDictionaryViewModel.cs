/*
 * A view model with no members of its own beyond inherited change notification.
 */
using Base.ViewModels.Base;

namespace Base.ViewModels
{
    public class BaseResourceDictionaryViewModel : BaseViewModel
    {
        public BaseResourceDictionaryViewModel()
        {
        }
    }
}
