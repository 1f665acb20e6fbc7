/*
 * On Awake, sets the sibling Image's sprite to the Sprite that the resource database returns for
 * resouceKey.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Draradex.Presentation
{
	public class ImageResourceSetter : MonoBehaviour 
	{
		public string resouceKey;

        void Awake()
        {
            GetComponent<Image>().sprite = CommonServices.ResourceDatabase().Find<Sprite>(resouceKey);
        }
	}
}
