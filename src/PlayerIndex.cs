/// <summary>
/// Which of the two players a fighter belongs to.
/// </summary>
public enum PlayerIndex
{
	One,
	Two
}
