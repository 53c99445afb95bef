/*
 * Keeps a compass marker on the HUD pointing toward a world target. Each frame the target is
 * projected through the gameplay camera to a screen point and turned back into world space through
 * the screen camera. The compass then eases toward that offset, capped at a radius. An arrow is
 * shown and turned toward the target only beyond that radius, and the canvas group fades across a
 * band around it. Start derives the band limits once. Update does nothing until SetCompass has
 * given a camera and ActiveCompass has given a target.
 */
using TMPro;
using UnityEngine;

public class HudCompass : MonoBehaviour
{
  void Start()
  {
    if(m_Compass == null){
      Debug.LogError("HudCompass::Start no abbot compass");
    }else{
      m_CanvasGroup = m_Compass.GetComponent<CanvasGroup>();
    }
    if(m_ArrowCompass == null){
      Debug.LogError("HudCompass::Start no arrow");
    }

    if(m_LabelPoints == null){
      Debug.LogError("HudCompass::Start no label points");
    }

    // Fade band centred on the radius: with radius 3 and near 1, min is 2, max is 4 and the band
    // is 2 wide.
    m_TotalDistNear = m_NearToTarget * 2;
    m_MaxDist = m_RadiusCompass + m_NearToTarget;
    m_MinDist = m_RadiusCompass - m_NearToTarget;
  }

  [SerializeField]
  private float m_RadiusCompass;

  [SerializeField]
  private float m_NearToTarget;

  [SerializeField]
  private float m_UiPixelUnit = 100f;

  [SerializeField]
  private float m_Speed = 0.5f;

  [SerializeField]
  private GameObject  m_Compass;

  [SerializeField]
  private Transform  m_ArrowCompass;

  [SerializeField]
  private TextMeshProUGUI m_LabelPoints;

  [SerializeField]
  private Transform       m_Target;

  [SerializeField]
  private Camera          m_GamePlayCamera;

  [SerializeField]
  private Camera          m_ScreenCamera;

  private CanvasGroup           m_CanvasGroup;
  private float                 m_TotalDistNear;
  private float                 m_MaxDist;
  private float                 m_MinDist;

  private void ResetCompass()
  {
    // Reparents the compass under this object and zeroes its local transform, so easing starts
    // from the centre.
    m_Compass.transform.SetParent(this.transform);
    m_Compass.transform.localPosition = Vector3.zero;
    m_Compass.transform.localRotation = Quaternion.identity;
    m_Compass.transform.localScale = Vector3.one;
  }

  public void SetCompass(Camera aGamePlayCamera)
  {
    m_GamePlayCamera = aGamePlayCamera;
  }

  public void ActiveCompass(EMeepleType aType, Transform aTarget, int aPoints)
  {
    m_Target = aTarget;
    m_Compass.SetActive(true);
    UpdatePoints(aPoints);
    ResetCompass();
  }

  public void RemoveCompass()
  {
    ResetCompass();
    m_Compass.SetActive(false);
    m_Target = null;
    UpdatePoints(0);
  }

  public void UpdatePoints(int aPoints)
  {
    m_LabelPoints.text = aPoints.ToString();
  }

  public Vector2 WorldToScreenPointProjected(Camera camera, Vector3 worldPos)
  {
    Vector3 cam_forward = camera.transform.forward;
    Vector3 dir = worldPos - camera.transform.position;
    float dot = Vector3.Dot(cam_forward, dir);
    // A target behind the camera (dot <= 0) has its forward component removed and slightly
    // flipped. For dot = -10 the new forward component is +0.1, which places the point just in
    // front of the camera and gives a usable screen point.
    if ( dot <= 0.0f )
    {
      Vector3 proj = cam_forward * dot * 1.01f; // For some reason, we have to multiply this slightly for this to work.
      worldPos = (camera.transform.position + (dir - proj));
    }
    return RectTransformUtility.WorldToScreenPoint( camera, worldPos );
  }

  public void Update()
  {
    if(m_Compass == null
    || m_GamePlayCamera == null
    || m_Target == null){
      return;
    }
    if(MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLoading){
      return;
    }
    if(!m_Compass.activeSelf){
      return;
    }

    Vector3 towardPlayerPos = WorldToScreenPointProjected(m_GamePlayCamera, m_Target.position);

    Vector3 worldPos = m_ScreenCamera.ScreenToWorldPoint(towardPlayerPos);
    // Flattened onto this object's plane, so the distance below is measured in that plane.
    worldPos.z = this.transform.position.z;

    Vector3 dir = this.transform.InverseTransformPoint(worldPos);

    float dis = Vector3.Distance(this.transform.position, worldPos);
    // get dir and set radius isnear target * by camera z distance
    dir = dis > m_RadiusCompass ? dir.normalized * m_RadiusCompass : dir.normalized * dis;
    dir *= m_UiPixelUnit;

    // A lerp factor of deltaTime * speed eases the marker toward the offset instead of snapping to
    // it.
    m_Compass.transform.localPosition = Vector3.Lerp(m_Compass.transform.localPosition, dir, Time.deltaTime * m_Speed);

    if(m_ArrowCompass != null){
      // Inside the radius the marker itself sits on the target, so the arrow is hidden.
      if(dis < m_RadiusCompass){
        m_ArrowCompass.gameObject.SetActive(false);
      }else{
        m_ArrowCompass.gameObject.SetActive(true);
        Vector3 dirArrow = (worldPos - this.transform.position).normalized;
        m_ArrowCompass.up = dirArrow;
      }
    }

    // update the alpha of the ui
    if(dis > m_MaxDist){
      m_CanvasGroup.alpha = 1;
    }else if(dis > m_MinDist){
      // Inside the band, alpha goes linearly from 0 at min to 1 at max. With min 2, max 4 and
      // distance 3: newDist is 1, i is 0.5 and alpha is 0.5.
      float newDist = m_MaxDist - dis;
      float i = newDist / m_TotalDistNear;
      i = Mathf.Clamp01(i);
      m_CanvasGroup.alpha = 1 - i;
    }else{
      m_CanvasGroup.alpha = 0;
    }
  }
}
