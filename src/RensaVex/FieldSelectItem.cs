/*
 * Drives one tile of the field selection list: init binds a Field and loads its picture, taps are
 * forwarded to the scene script, and the scene script calls back to change the highlight or to
 * unlock the field after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RensaVex
{
	public class FieldSelectItem : MonoBehaviour 
	{
		public Field field;

		public FieldSelectSceneScript fieldSelectSceneScript;
		
		public Image mainBackGround;
		
		public Sprite normalBackground;
		public Sprite selectedBackground;
		
		public Image fieldImage;
		
		public void selectField ()
		{
			fieldSelectSceneScript.selectField(field,false);
		}
		
		public void setSelectField() {
			mainBackGround.sprite = selectedBackground;
		}
		
		public void setDeselectField() {
			mainBackGround.sprite = normalBackground;
		}
		
		public void init(Field field) {
			this.field = field;
			mainBackGround.sprite = normalBackground;
			
			// The picture is looked up by the field's productName under the fields resource folder
			// and wrapped in a sprite that covers the whole texture, pivoted at its centre.
			Texture2D texture = (Texture2D)Resources.Load("fields/" + field.productName, typeof(Texture2D));
			Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
			fieldImage.sprite = sprite;
		}

		public void buyField() {
			// Only locked fields start a purchase; fieldBought is the callback that clears the
			// lock.
			if(field.isLocked==true) {
				fieldSelectSceneScript.buyField(this);
			}
		}

		public void fieldBought() {
			field.isLocked = false;
		}
	}
}
