/// <summary>
/// Contract for a named score store: initialise it, submit an unsigned score under a name, and read
/// a score back by name.
/// </summary>
public interface IStatisticsInterface {
    void Init();
    void SubmitScore(string name, uint amount);
    uint GetScore(string name);

}
