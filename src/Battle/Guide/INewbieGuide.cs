/// <summary>
/// One step of the guide battle. Begining shows the step; End closes it once the player has done
/// what it asks, and starts the next step.
/// </summary>
public interface INewbieGuide
{
    void Begining();

    void End();
}
