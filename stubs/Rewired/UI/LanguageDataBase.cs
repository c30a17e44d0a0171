// Stand-in for Rewired Control Mapper's language data: the stand-in screen shows only action and
// key names, so it holds no texts.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class LanguageDataBase : ScriptableObject
	{
	}
}
