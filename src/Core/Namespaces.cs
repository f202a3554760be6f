// Namespaces that files import and that hold nothing those files need: one empty declaration each.
namespace Common.LitJson { }
