/*
 * Loads one bundled font and registers GetGameFont as UILabel's font-init hook. Labels whose
 * true-type font is named "simhei" get the loaded font, and any other label, or a call before
 * Init, gets null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFontManager
{

    #region *** Field ***
    public List<Font> GameFontList;

    public Font FontSIMHEI;
    #endregion
     #region *** Main ***

    public void Init()
    {
        // Despite the field name, the font comes from Fonts/PingFangBold.
        this.FontSIMHEI = Resources.Load<Font>("Fonts/PingFangBold");
        this.GameFontList = new List<Font>();
        this.GameFontList.Add(this.FontSIMHEI);

        UILabel.OnInitFont = GetGameFont;
    }

    public Font GetGameFont(UILabel uiLabel)
    {
        Font font = null;
        if (this.GameFontList != null)
        {
            if (uiLabel)
            {
                if (uiLabel.trueTypeFont)
                {
                    if (uiLabel.trueTypeFont.name == "simhei")
                    {
                        font = this.FontSIMHEI;
                    }
                }
            }
            
        }
        return font;
    }
    #endregion
}
