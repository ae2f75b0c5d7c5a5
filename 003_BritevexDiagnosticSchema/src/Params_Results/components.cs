/*
 * Describes a component entirely as text: path, name, hash, baseline id, id, active flag,
 * timestamp and tags. The id and the flag are strings as well.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class components
  {

    public string Path { get; set; }
    public string Name { get; set; }
    public string Hash { get; set; }
    public string BaseLineId { get; set; }
    public string ID { get; set; }
    public string Active { get; set; }
    public string Timestamp { get; set; }
    public string Tags { get; set; }

  }
}
