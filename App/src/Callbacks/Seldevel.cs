/*
 * Declares four callback delegates: progress logging, comment actions on a collector, integer
 * feature scoring, and messages addressed to a target string.
 */
namespace Callbacks {
    public delegate void LogMessageHandler(string source, int progressPercent);
    public delegate void CommentHandler(Seldevel.Controller.ICollector collector, Seldevel.Model.IComment comment, Seldevel.Model.CommentAction action);
    public delegate int FeatureScorer(Callbacks.FeatureItem connectionSample);
    public delegate void MessageHandler(string target);
}
