/*
 * Adds no fields to the shared motion platform settings for this platform.
 */
using System;

namespace LorreNix.MotionPlatformPackage
{
    [Serializable]
    public class PS_2RM_150_Settings : MotionPlatform_Settings
    {
    }
}
