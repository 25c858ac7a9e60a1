/*
 * Shows one character slot in a grid by setting its image and toggling the lock, buy and select
 * overlays from the attached CharInfo's state. setCharInfo stores the info and redraws
 * immediately.
 */
using UnityEngine;
using System;

[Serializable]
public class CharGridItemInfo : MonoBehaviour
{
    public int index = -1; // 데이타상의 인덱스

    public UITexture uitexture;
    public UITexture locktexture;
    public UITexture buytexture;
    public UITexture selecttexture;

    private CharInfo charInfo;

    public virtual void setCharInfo(CharInfo info)
    {
        charInfo = info;
        displayGridInfo();
    }

    public virtual CharInfo getCharInfo()
    {
        return charInfo;
    }

    public virtual void displayGridInfo()
    {
        if (charInfo == null)
            return;

        // A null texture leaves whatever image the slot already had.
        if (uitexture != null && charInfo.getTexture2D() != null)
            uitexture.mainTexture = charInfo.getTexture2D();

        // An owned character never shows the lock, and exactly one of buy or select is shown
        // depending on whether this character is selected.
        if (charInfo.isPossession())
        {
            if (locktexture != null)
                locktexture.gameObject.SetActive(false);

            if (charInfo.isSelected())
            {
                if (buytexture != null)
                    buytexture.gameObject.SetActive(false);

                if (selecttexture != null)
                    selecttexture.gameObject.SetActive(true);
            }
            else
            {
                if (buytexture != null)
                    buytexture.gameObject.SetActive(true);

                if (selecttexture != null)
                    selecttexture.gameObject.SetActive(false);
            }
        }
        else
        {
            // An unowned character hides both buy and select, and the lock is hidden only once the
            // challenge is complete. Every overlay is null-checked, so any of them may be left
            // unassigned.
            if (charInfo.isChallengeComplete())
            {
                if (locktexture != null)
                    locktexture.gameObject.SetActive(false);
            }
            else
            {
                if (locktexture != null)
                    locktexture.gameObject.SetActive(true);
            }

            if (buytexture != null)
                buytexture.gameObject.SetActive(false);

            if (selecttexture != null)
                selecttexture.gameObject.SetActive(false);
        }
    }
}
