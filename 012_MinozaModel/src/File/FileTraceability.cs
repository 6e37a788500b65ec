/*
 * Keeps traceability parameters for a data file together with an MD5 checksum over those
 * parameters plus DataCrc, and checks a reopened file against them. ApplySetup loads the
 * parameters and the stored checksum, turning tracking on only when HavePlugin is true.
 * ExtractSetup writes out a freshly computed checksum. Validate compares the stored checksum with
 * a fresh one and the stored filename with the opened one, reporting the result through Status.
 * DataCrc must therefore be set before Validate or ExtractSetup is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Setup;

namespace Minoza.Model.File {
  public class FileTraceability : IFileTraceability {
    private readonly ValueProperty<bool> _isActiveProperty;
    private readonly ValueProperty<bool> _havePluginProperty;
    private readonly ValueProperty<string> _checksumProperty;
    private readonly ValueProperty<TraceabilityStatus> _status;
    private readonly ValueProperty<Dictionary<string, string>> _traceabilityParamsProperty;
    private string _formFile;
    private readonly ILocalSettings _localSettings;


    public IValueProperty<bool> HavePlugin { get { return _havePluginProperty; } }
    public IValueProperty<bool> IsActive { get { return _isActiveProperty; } }
    public IValueProperty<string> Checksum { get { return _checksumProperty; } }
    public IValueProperty<TraceabilityStatus> Status { get { return _status; } }
    public IValueProperty<Dictionary<string, string>> TraceabilityParams { get { return _traceabilityParamsProperty; } }
    public string FormFile { 
      get {
        return _formFile;
      } 
      // Every assignment is written to local settings and saved at once, so the last form is
      // remembered across sessions; the constructor seeds it from there.
      set {
        _formFile = value;
        OnFormFileChanged();
      }
    }
    /// <summary>
    /// Appended to the parameter text before hashing, so changing it changes the checksum.
    /// </summary>
    public uint DataCrc { get; set; }
    /// <summary>
    /// When true, ApplySetup activates tracking only if a setup is given; when false, any
    /// plugin-equipped ApplySetup activates it.
    /// </summary>
    public bool NeedActivateFromSetup { get; set; }

    public FileTraceability(ILocalSettings localSettings) {
      _localSettings = localSettings;
      _havePluginProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>(null, ".ctor")
        .SetValue(false)
        .BuildResult();
      _isActiveProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>(null, ".ctor")
        .SetValue(false)
        .BuildResult();
      _checksumProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<string>(null, ".ctor")
        .SetValue((string)null)
        .SetReadOnly(true)
        .BuildResult();
      _status = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<TraceabilityStatus>(null, ".ctor")
        .SetValue(TraceabilityStatus.NotSet)
        .SetReadOnly(true)
        .BuildResult();
      _traceabilityParamsProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<Dictionary<string, string>>(null, ".ctor")
        .SetValue(new Dictionary<string, string>())
        .BuildResult();
      _formFile = localSettings.LastTraceabilityForm;
    }

    /// <summary>
    /// Clears the stored checksum, so until a checksum is applied again Validate reports
    /// ChecksumDoesntCorrespondToData while tracking is active.
    /// </summary>
    public void Update(Dictionary<string, string> traceParams) {
      TraceabilityParams.Value = traceParams;
      _checksumProperty.SetValue(null);
    }

    public string GetFilename() {
      if (TraceabilityParams.Value.TryGetValue("Filename", out var filename)) {
        return filename;
      }
      return null;
    }

    /// <summary>
    /// Checks run in order: inactive gives NotSet; an empty or differing checksum gives
    /// ChecksumDoesntCorrespondToData; a filename that differs from the "Filename" parameter gives
    /// DataCorruption; otherwise NotSet. The comparisons are ordinal and case-sensitive.
    /// </summary>
    public TraceabilityStatus Validate(string openedFilename) {
      bool isActive = IsActive.Value;
      if (!isActive) {
        _status.SetValue(TraceabilityStatus.NotSet);
        return _status.Value;
      }
      string computedHash = ComputeChecksum();
      string filename = GetFilename();
      if (string.IsNullOrEmpty(Checksum.Value) || !Checksum.Value.Equals(computedHash)) {
        _status.SetValue(TraceabilityStatus.ChecksumDoesntCorrespondToData);
        return _status.Value;
      }
      if (!string.Equals(filename, openedFilename)) {
        _status.SetValue(TraceabilityStatus.DataCorruption);
        return _status.Value;
      }
      _status.SetValue(TraceabilityStatus.NotSet);
      return _status.Value;
    }

    /// <summary>
    /// Returns null when tracking is inactive or there are no parameters, so nothing is written for
    /// untracked files.
    /// </summary>
    public FileTraceabilitySetup ExtractSetup() { 
      if (!IsActive.Value) {
        return null;
      }

      if (TraceabilityParams.Value == null) {
        return null;
      }

      if (!TraceabilityParams.Value.Any()) {
        return null;
      }

      return new FileTraceabilitySetup {
        Checksum = ComputeChecksum(),
        TraceabilityParams = new List<KeyValuePairWrapper>(
          TraceabilityParams.Value.Select(kv => new KeyValuePairWrapper(kv.Key.ToString(), kv.Value.ToString())).ToList())
      };
    }

    /// <summary>
    /// The new empty dictionary is assigned first and then filled, so without a plugin or a setup
    /// the parameters end up empty and the checksum is null. Entries are copied with the indexer,
    /// so a repeated key keeps its last value.
    /// </summary>
    public void ApplySetup(FileTraceabilitySetup newSetup) {
      Dictionary<string, string> setup = new Dictionary<string, string>();
      TraceabilityParams.Value = setup;
      _checksumProperty.SetValue(null);
      
      if (!HavePlugin.Value) {
        IsActive.Value = false;
        return;
      }

      if (NeedActivateFromSetup) {
        IsActive.Value = newSetup != null;
      }
      else {
        IsActive.Value = true;
      }

      if (newSetup == null) {
        return;
      }

      _checksumProperty.SetValue(newSetup.Checksum);

      if (newSetup.TraceabilityParams == null || !newSetup.TraceabilityParams.Any()) {
        return;
      }

      foreach (KeyValuePairWrapper pair in newSetup.TraceabilityParams) {
        setup[pair.Key] = pair.Value;
      }
    }

    /// <summary>
    /// setupToCompare must not be null, since Equals is called on it; a null from ExtractSetup
    /// simply compares unequal.
    /// </summary>
    public bool CompareSetup(FileTraceabilitySetup setupToCompare) {
      return setupToCompare.Equals(ExtractSetup());
    }

    /// <summary>
    /// Joins the entries as "key=value" with ";" and appends DataCrc with no separator: {A:1, B:2}
    /// and DataCrc 7 hash the text "A=1;B=27". The order follows the dictionary's enumeration, so
    /// the same pairs inserted in another order may hash differently.
    /// </summary>
    private string ComputeChecksum() {
      if (TraceabilityParams.Value == null || !TraceabilityParams.Value.Any()) {
        return null;
      }

      string sDataCrc = DataCrc.ToString();
      string sData =  string.Join(";", TraceabilityParams.Value.Select(x => x.Key + "=" + x.Value).ToArray()) + sDataCrc;
      if (string.IsNullOrEmpty(sData)) {
        return null;
      }

      using (MD5 md5 = MD5.Create()) {
        using (MemoryStream memStream = new MemoryStream(1048576)) {
          using (StreamWriter writer = new StreamWriter(memStream)) {
            writer.Write(sData);
            // Flush must come before rewinding, or the stream would still be empty when it is
            // hashed.
            writer.Flush();
            memStream.Seek(0, SeekOrigin.Begin);
            // Gives the 16-byte hash as 32 uppercase hex characters with the dashes removed.
            return BitConverter.ToString(md5.ComputeHash(memStream)).Replace("-", string.Empty);
          }
        }
      }
    }

    private void OnFormFileChanged() {
      _localSettings.LastTraceabilityForm = _formFile;
      _localSettings.Save();
    }
  }
}
