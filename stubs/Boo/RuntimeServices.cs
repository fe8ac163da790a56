// Stand-in for Boo's runtime (Boo.Lang.Runtime.RuntimeServices); only the string concatenation the scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}
