// Stand-in for the Prosimu platform library's namespace, which MotionPlatform_Manager names in a using and calls nothing from.
namespace ProsimuPlatform
{
    static class Namespace { }
}
