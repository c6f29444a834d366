/*
 * Callback contract for a popup's click and cancel-button events.
 */
using UnityEngine; 


namespace IgaworksUnityAOS
{
	namespace IgawLiveOpsPopupEventManager
	{
		interface IgawLiveOpsPopupUnityEventListener{		
			void onPopupClick();
			void onCancelPopupBtnClick();
		}
	}
}
