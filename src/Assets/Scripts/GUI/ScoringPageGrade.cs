/// <summary>
/// The grades of the scoring page, best first: A to D for a won round by the share of friends saved, D or F (none saved) for a lost one.
/// </summary>
public enum ScoringPageGrade
{
	A,
	B,
	C,
	D,
	F
}
