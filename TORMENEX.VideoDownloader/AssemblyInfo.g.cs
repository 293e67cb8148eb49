using System.Reflection;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Windows;
using System.Windows.Media.Animation;

[assembly: System.Reflection.AssemblyCompanyAttribute("TORMENEX")]
[assembly: System.Reflection.AssemblyConfigurationAttribute("Release")]
[assembly: System.Reflection.AssemblyFileVersionAttribute("2019.10.22.0")]
[assembly: System.Reflection.AssemblyInformationalVersionAttribute("2018.3.12.5+3d768a6259b91fd0b72f4e70ab593ec603c0d789")]
[assembly: System.Reflection.AssemblyProductAttribute("TORMENEX.VideoDownloader")]
[assembly: System.Reflection.AssemblyTitleAttribute("TORMENEX.VideoDownloader")]
[assembly: System.Reflection.AssemblyVersionAttribute("1.0.0.0")]
[assembly: InternalsVisibleTo("TORMENEX.Tests")]
