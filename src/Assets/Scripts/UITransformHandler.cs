// A UI element's active and inactive place and scale, as TWODTransformHandler keeps them.
public class UITransformHandler : TWODTransformHandler
{
}
