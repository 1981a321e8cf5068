/*
 * Holds a camera quality as a Quality code plus a matching percentage, both defaulting to 100.
 * Setting Code, through the constructor or the property, recomputes the percentage from a fixed
 * table. QualityPercent can also be written directly without touching Code, and ToString prints
 * only the percentage.
 */
using System;
using CompactLogManager;

namespace CompactPictureManager {
  public class CameraQuality {
    private Quality _qualityCode = Quality._100;
    private Int32 _qualityPercent = 100;

    public CameraQuality() {
    }

    public CameraQuality(Quality q) {
      _qualityCode = q;
      SetQuality(_qualityCode);
    }

    public Quality Code {
      get {
        return _qualityCode;
      }
      set {
        _qualityCode = value;
        SetQuality(_qualityCode);
      }
    }

    public Int32 QualityPercent {
      get {
        return _qualityPercent;
      }
      // Writing here leaves Code unchanged, so the two can disagree until Code is set again.
      set {
        _qualityPercent = value;
      }
    }

    /// <summary>
    /// Each code maps to its own multiple of 5; for example, Quality._35 gives 35. There is no
    /// default case, so an unlisted value keeps the previous percentage.
    /// </summary>
    private void SetQuality(Quality q) {
      switch (q) {
        case Quality._0: _qualityPercent = 0; break;
        case Quality._5: _qualityPercent = 5; break;
        case Quality._10: _qualityPercent = 10; break;
        case Quality._15: _qualityPercent = 15; break;
        case Quality._20: _qualityPercent = 20; break;
        case Quality._25: _qualityPercent = 25; break;
        case Quality._30: _qualityPercent = 30; break;
        case Quality._35: _qualityPercent = 35; break;
        case Quality._40: _qualityPercent = 40; break;
        case Quality._45: _qualityPercent = 45; break;
        case Quality._50: _qualityPercent = 50; break;
        case Quality._55: _qualityPercent = 55; break;
        case Quality._60: _qualityPercent = 60; break;
        case Quality._65: _qualityPercent = 65; break;
        case Quality._70: _qualityPercent = 70; break;
        case Quality._75: _qualityPercent = 75; break;
        case Quality._80: _qualityPercent = 80; break;
        case Quality._85: _qualityPercent = 85; break;
        case Quality._90: _qualityPercent = 90; break;
        case Quality._95: _qualityPercent = 95; break;
        case Quality._100: _qualityPercent = 100; break;
      }
    }

    public override string ToString() {
      // The leading space is part of the result; for example, the default quality prints " 100%".
      return " " + _qualityPercent + "%";
    }
  }
}
