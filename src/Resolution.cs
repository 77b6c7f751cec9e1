/*
 * A screen resolution that QualityManager works out from the device and applies. DeviceDefault is
 * the device's own size (the screen's size when first asked); WideScreenDefault (1280 x 720) and
 * NormalScreenDefault (1024 x 768) are the least sizes for wide and normal screens. MatchDpi shrinks
 * a resolution whose density is above the target dpi to that dpi: 2560 x 1440 at 400 dpi with a
 * target of 200 gives 1280 x 720. FindGood takes the device size down to the target dpi, but not
 * below the least size for its shape (wide when its width:height is within the error of the wide
 * default's) nor above the device size. ApplyToScreen sets the screen to it.
 */
using UnityEngine;

public class Resolution
{
    private static Resolution device;

    private int width;
    private int height;

    private Resolution(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public static Resolution DeviceDefault
    {
        get
        {
            if (device == null)
            {
                device = new Resolution(Screen.width, Screen.height);
            }
            return device;
        }
    }

    public static Resolution WideScreenDefault
    {
        get
        {
            return new Resolution(1280, 720);
        }
    }

    public static Resolution NormalScreenDefault
    {
        get
        {
            return new Resolution(1024, 768);
        }
    }

    public static Resolution MatchDpi(Resolution res, double dpi, double targetDpi)
    {
        if (dpi <= targetDpi || dpi <= 0d)
        {
            return res;
        }
        return Scale(res, targetDpi / dpi);
    }

    public static Resolution FindGood(Resolution wide, Resolution normal, Resolution max, float widescreenError, double dpi, double targetDpi)
    {
        Resolution least = System.Math.Abs(Aspect(max) - Aspect(wide)) <= widescreenError ? wide : normal;
        Resolution good = MatchDpi(max, dpi, targetDpi);
        if (good.height < least.height)
        {
            good = Scale(max, (double)least.height / max.height);
        }
        if (good.height > max.height)
        {
            good = max;
        }
        return good;
    }

    public static void ApplyToScreen(Resolution res)
    {
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }

    private static double Aspect(Resolution res)
    {
        return (double)res.width / res.height;
    }

    private static Resolution Scale(Resolution res, double scale)
    {
        return new Resolution((int)System.Math.Round(res.width * scale), (int)System.Math.Round(res.height * scale));
    }
}
