// Stand-in for the Repro wizard's asset type: the scripts name no value of it.
public enum ReproProjectAssetType { }
