/*
 * Component holding the credits entries list, which Unity still serializes although the Inspector
 * hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsDataHandler : MonoBehaviour
{
    [HideInInspector]
    public List<CreditsData> m_CreditsData;
}
