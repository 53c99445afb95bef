/*
 * Holds build identification strings; DefaultValues fills every field with a fixed build name or
 * question-mark placeholders, with Version as three dotted parts.
 */
using System;
using UnityEngine;

public class BuildInfo
{
  public string BuildName;
  public string AndroidVersionCode;
  public string BuildNumber;
  public string Version;
  public string SvnRevision;
  public string IOSBuild;

  public void DefaultValues()
  {
    BuildName = "Code Max";
    AndroidVersionCode = "?";
    BuildNumber = "?";
    Version = "?.?.?";
    SvnRevision = "?";
    IOSBuild = "?";
  }
}
