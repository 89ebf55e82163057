/*
 * Applies the localized value for key to this object each time it starts or is enabled. OnSettings
 * acts only for the Localization setting type, looks the key up in LocalizationSystem, and either
 * runs a transform, collider or sprite command encoded in the value or puts the value on the
 * attached label, input placeholder or sprite.
 */
namespace EVDALIX.UI
{
    using System.Globalization;
    using UnityEngine;

	[AddComponentMenu("EVDALIX/GUI/Localization")]
    public class UILocalization : UIBaseWidget
    {
		[SerializeField]
		protected string key = null;

        void OnSettings(SettingSystem.SettingTypes type) 
        { 
            if (type != SettingSystem.SettingTypes.Localization) 
                return; 
            
            // A value starting with '/' that is three characters or shorter, or that has no known
            // command letter after it, changes nothing.
            string text = SingletonNetwork<LocalizationSystem>.Instance.Localize(key);
			// Values starting with "/A/", "/C/", "/P/", "/R/" or "/S/" are commands rather than
			// text: atlas and sprite, collider size, local position, Euler rotation, or scale. For
			// example, "/P/10,20,0" sets localPosition to (10,20,0). A wrong field count is
			// ignored. float.Parse uses the invariant culture and throws on malformed numbers.
			if (text.Length > 3 && text[0] == '/')
			{
				// The first comma-separated field still carries the prefix, so Substring(3) strips
				// it; "/A/ui/common,btn_ok" loads atlas "ui/common" from Resources and sets sprite
				// "btn_ok".
				if (text[1] == 'A' && text[2] == '/')
				{
					UISprite sprite = GetComponent<UISprite>();
					if (sprite != null)
					{
						var temp = text.Split(',');
						if (temp.Length == 2)
						{
							string atlasName = temp[0].Substring(3);
							sprite.atlas = Resources.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
							sprite.spriteName = temp[1];
							sprite.MakePixelPerfect();
						}
					}
				}
				else if (text[1] == 'C' && text[2] == '/')
				{
					BoxCollider collider = GetComponent<BoxCollider>();
					if (collider != null)
					{
						var temp = text.Split(',');
						if (temp.Length == 3)
						{
							float x = float.Parse(temp[0].Substring(3), CultureInfo.InvariantCulture);
							float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
							float z = float.Parse(temp[2], CultureInfo.InvariantCulture);

							collider.size = new Vector3(x, y, z);
						}
					}
				}
				else if (text[1] == 'P' && text[2] == '/')
				{
					var temp = text.Split(',');
					if (temp.Length == 3)
					{
						float x = float.Parse(temp[0].Substring(3), CultureInfo.InvariantCulture);
						float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
						float z = float.Parse(temp[2], CultureInfo.InvariantCulture);

						transform.localPosition = new Vector3(x, y, z);
					}
				}
				else if (text[1] == 'R' && text[2] == '/')
				{
					var temp = text.Split(',');
					if (temp.Length == 3)
					{
						float x = float.Parse(temp[0].Substring(3), CultureInfo.InvariantCulture);
						float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
						float z = float.Parse(temp[2], CultureInfo.InvariantCulture);

						transform.localRotation = Quaternion.Euler(x, y, z);
					}
				}
				else if (text[1] == 'S' && text[2] == '/')
				{
					var temp = text.Split(',');
					if (temp.Length == 3)
					{
						float x = float.Parse(temp[0].Substring(3), CultureInfo.InvariantCulture);
						float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
						float z = float.Parse(temp[2], CultureInfo.InvariantCulture);

						transform.localScale = new Vector3(x, y, z);
					}
				}
			}
			else
			{
				UIWidget widget = GetComponent<UIWidget>();
				UILabel lbl = widget as UILabel;
				UISprite sp = widget as UISprite;

				// With no key set, the label's current text becomes the key and is kept in the
				// field, so later calls localize the same key rather than already-translated text;
				// an empty label gives empty text.
				if (string.IsNullOrEmpty(key))
					if (lbl != null)
					{
						key = lbl.text;
						text = string.IsNullOrEmpty(key) ? string.Empty : SingletonNetwork<LocalizationSystem>.Instance.Localize(key);
					}

				if (lbl != null)
				{
					// When the label is the display label of a UIInput in its parents, the value
					// goes to the input's defaultText instead of the label text.
					UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
					if (input != null && input.label == lbl)
						input.defaultText = text;
					else
						lbl.text = text;
				}
				else if (sp != null)
				{
					// For a sprite, the localized value is the sprite name, and the sprite is then
					// resized to its pixel size.
					sp.spriteName = text;
					sp.MakePixelPerfect();
				}
			}
        } 
    	
    	protected virtual void Start() 
    	{ 
    		OnSettings(SettingSystem.SettingTypes.Localization); 
    	} 
    	
    	protected virtual void OnEnable() 
    	{ 
    		OnSettings(SettingSystem.SettingTypes.Localization); 
    	}
    }
}
