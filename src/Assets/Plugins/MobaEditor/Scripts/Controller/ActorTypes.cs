namespace Assets.Plugins.MobaEditor.Scripts.Controller
{
    // Kinds passed as ints by animation events and Animator parameters; the values come from the
    // animation data.
    public enum DeadType
    {
    }

    public enum BuildType
    {
    }

    public enum HeroWeaponType
    {
    }

    public enum DamageType
    {
    }
}
