// Stand-in for TextFx's TextFxNGUI (text effects for NGUI labels): src only declares a field of this type.
namespace TextFx
{
	public class TextFxNGUI : UnityEngine.MonoBehaviour { }
}
