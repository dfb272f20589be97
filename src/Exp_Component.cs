/// <summary>
/// A piece of an experiment (a dragged key) that a receiver identifies by id.
/// </summary>
public interface Exp_Component {
    string id { get; set; }
    string subId { get; set; }
    float value { get; set; }
    float subValue { get; set; }
    bool connected { get; set; }
}
