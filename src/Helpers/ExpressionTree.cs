/*
 * Finds the member read by a lambda such as x => x.Prop. The unary branch unwraps the Convert that
 * the compiler inserts when a value-type member is boxed to object.
 */
using System;
using System.Linq.Expressions;

namespace Helpers
{
	using System.Diagnostics;
	using System.Reflection;

	[DebuggerStepThrough]
	public static class ExpressionTree
	{
		public static string GetMemberName<T>(this Expression<Func<T, object>> F)
		{
			return _GetMemberInfo(F.Body).Name;
		}

		public static MemberInfo GetMemberInfo<T>(this Expression<Func<T, object>> F)
		{
			return _GetMemberInfo(F.Body);
		}

		private static MemberInfo _GetMemberInfo(Expression E)
		{
			if (E is MemberExpression)
				return E.toType<MemberExpression>().Member;
			else if (E is UnaryExpression)
				return _GetMemberInfo(E.toType<UnaryExpression>().Operand);
			else
				throw new NotSupportedException();
		}
	}
}
