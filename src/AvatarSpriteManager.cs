/*
 * Keeps the avatar sprites of online players by their account (WWW) id. A request asks the REST
 * service for the avatar's address, downloads the picture and dispatches OnAvatarSpriteLoaded with
 * the id; a failed request dispatches it too, with no sprite kept, so waiting loaders stop waiting
 * and keep the default sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarSpriteManager : MonoSingleton<AvatarSpriteManager>
{
    public Sprite m_DefaultAvatarSprite;

    private readonly Dictionary<int, Sprite> m_Sprites = new Dictionary<int, Sprite>();
    private readonly HashSet<int> m_Pending = new HashSet<int>();

    protected override void Init()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener<int, string>(EGlobalEvent.OnGetAvatarUrlSucess, OnGetAvatarUrlSucess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<int>(EGlobalEvent.OnGetAvatarUrlFailed, OnGetAvatarUrlFailed);
    }

    public Sprite GetAvatarSpriteByWWWId(int aWWWId)
    {
        Sprite sprite;
        return m_Sprites.TryGetValue(aWWWId, out sprite) ? sprite : null;
    }

    /// <summary>
    /// Without aForce, an avatar already kept or on its way is not asked for again.
    /// </summary>
    public void RequestAvatarByWWWId(int aWWWId, bool aForce)
    {
        if (!aForce && (m_Sprites.ContainsKey(aWWWId) || m_Pending.Contains(aWWWId)))
        {
            return;
        }
        VELSAVIKManager velsavik = MonoSingleton<NordadexManager>.Instance.VelsavikManager;
        if (velsavik == null)
        {
            return;
        }
        m_Pending.Add(aWWWId);
        velsavik.GetUrlAvatar(aWWWId);
    }

    private void OnGetAvatarUrlSucess(int aWWWId, string aUrl)
    {
        StartCoroutine(LoadAvatar(aWWWId, aUrl));
    }

    private void OnGetAvatarUrlFailed(int aWWWId)
    {
        m_Pending.Remove(aWWWId);
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnAvatarSpriteLoaded, aWWWId);
    }

    private IEnumerator LoadAvatar(int aWWWId, string aUrl)
    {
        WWW request = new WWW(aUrl);
        yield return request;

        m_Pending.Remove(aWWWId);
        if (string.IsNullOrEmpty(request.error))
        {
            Texture2D texture = request.texture;
            m_Sprites[aWWWId] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnAvatarSpriteLoaded, aWWWId);
    }
}
