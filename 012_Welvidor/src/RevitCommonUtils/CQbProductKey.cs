using System;

namespace Welvidor.RevitCommonUtils {
  public class CQbProductKey {
    /// <summary>
    /// ID of part
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// Id of the part class
    /// </summary>
    public int partClassId { get; set; }

    public CQbProductKey(string id, int pcId) {
      // Rejects both null and empty ids with ArgumentNullException, so an empty identifier only
      // arises through the parameterless constructor or the setter.
      if(string.IsNullOrEmpty(id)) {
        throw new ArgumentNullException(nameof(id));
      }
      this.id = id;
      this.partClassId = pcId;
    }

    /// <summary>
    /// Empty key: no identifier and class -1.
    /// </summary>
    public CQbProductKey() {
      id = string.Empty;
      partClassId = -1;
    }
  }
} // namespace Welvidor.RevitCommonUtils
