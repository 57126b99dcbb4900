// Stands in for the EZ GUI kit: PackedSprite, a sprite whose frames come from a packed atlas (effects, icons).
public class PackedSprite : SpriteBase
{
}
