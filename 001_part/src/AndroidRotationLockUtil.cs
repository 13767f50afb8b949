/// <summary>
/// AllowAutorotation always returns true, because its local flag is set once and never changed.
/// </summary>
public class AndroidRotationLockUtil
{
    public static bool AllowAutorotation()
    {
        bool allowAutorotation = true;

        return allowAutorotation;
    }
}
