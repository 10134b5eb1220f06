// Engine stand-in (plain stand-in): the namespaces UnityEngine.UI and UnityEngine.EventSystems, as far as the client names them.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
