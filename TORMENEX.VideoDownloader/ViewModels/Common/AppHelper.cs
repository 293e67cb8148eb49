using System;
using System.Linq.Expressions;

namespace TORMENEX.VideoDownloader.ViewModels.Common
{
    /// <summary>
    /// Names of view-model properties, for change notifications.
    /// </summary>
    public static class AppHelper
    {
        public static string GetPropertyName<T, TP>(T viewModel, Expression<Func<T, TP>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
