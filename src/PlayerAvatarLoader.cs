/*
 * Puts a player's avatar sprite on an Image, optionally hands it to a callback, then removes
 * itself. Init uses the sprite at once if AvatarSpriteManager already has it. Otherwise it shows
 * the default sprite, listens for the avatar-loaded event and requests the download, finishing in
 * OnAvatarSpriteLoaded.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class PlayerAvatarLoader : MonoBehaviour
{
    private Image m_Image;
    private System.Action<Sprite> m_Callback;
    private int m_WWWId = -1;

    public void Init(int aWWWId, Image aImage, System.Action<Sprite> aCallback = null)
    {
        // Re-initializing first drops the earlier listener and state, so one component never
        // listens twice.
        if(m_WWWId != -1)
        {
            Clean();
        }

        m_WWWId = aWWWId;
        m_Image = aImage;
        m_Callback = aCallback;

        Sprite avatarSprite = AvatarSpriteManager.Instance.GetAvatarSpriteByWWWId(m_WWWId);
        if(avatarSprite == null)
        {
            if(m_Image != null)
            {
                m_Image.sprite = AvatarSpriteManager.Instance.m_DefaultAvatarSprite;
            }
            
            GenericEventManager.Instance.AddListener<int>(EGlobalEvent.OnAvatarSpriteLoaded, OnAvatarSpriteLoaded);
            AvatarSpriteManager.Instance.RequestAvatarByWWWId(m_WWWId, false);
        }
        else
        {
            if(m_Image != null)
            {
                m_Image.sprite = avatarSprite;
            }
            
            if(m_Callback != null)
            {
                m_Callback(avatarSprite);
            }
            Destroy(this);
        }
    }

    private void OnAvatarSpriteLoaded(int aWWWId)
    {
        if(m_WWWId == aWWWId)
        {
            Sprite avatarSprite = AvatarSpriteManager.Instance.GetAvatarSpriteByWWWId(m_WWWId);
            if(avatarSprite != null)
            {
                if(m_Image != null)
                {
                    m_Image.sprite = avatarSprite;
                }

                if(m_Callback != null)
                {
                    m_Callback(avatarSprite);
                }
            }
            // The component is removed on any matching event, even when the sprite is still
            // missing. In that case the Image keeps the default sprite and the callback is not
            // called.
            Destroy(this);
        }
    }

    private void Clean()
    {
        m_Image = null;
        m_WWWId = -1;
        m_Callback = null;
        // The manager may already be gone during shutdown, hence the null check.
        if(GenericEventManager.Instance != null)
        {
            GenericEventManager.Instance.RemoveListener<int>(EGlobalEvent.OnAvatarSpriteLoaded, OnAvatarSpriteLoaded);
        }
    }

    private void OnDestroy()
    {
        Clean();
    }
}
