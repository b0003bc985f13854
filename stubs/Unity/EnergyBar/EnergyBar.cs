// Stand-in for Energy Bar Toolkit: the bar keeps its current and maximum values; nothing is drawn.
// The toolkit's Mad* namespaces are only imported by the scripts.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent;
	public int valueMax = 100;
	public void SetValueMax(int valueMax) { this.valueMax = valueMax; }
}

namespace Mad { internal static class MadNamespace { } }
namespace Mad.CrossPromotion { internal static class CrossPromotionNamespace { } }
namespace Mad.UI { internal static class UINamespace { } }
namespace Mad.Utils { internal static class UtilsNamespace { } }
namespace Mad2D { internal static class Mad2DNamespace { } }
namespace Mad2DTransition { internal static class Mad2DTransitionNamespace { } }
namespace MadCommons.Util { internal static class UtilNamespace { } }
namespace MadLevelManager { internal static class MadLevelManagerNamespace { } }
