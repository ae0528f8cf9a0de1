using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using ExportFloorData.App;
using Xunit;

namespace ExportFloorData.Tests
{
    public class StartupAppTests
    {
        /// <summary>
        /// Saves an empty assembly under the add-in's folder, which xunit's shadow copy keeps apart
        /// from the test's base folder, as Revit's own folder is kept apart from the add-in's.
        /// </summary>
        private static AssemblyName 写入程序集(string name, string culture)
        {
            string folder = Path.GetDirectoryName(typeof(StartupApp).Assembly.Location);
            Assert.NotEqual(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/'), folder);
            var assemblyName = new AssemblyName(name) { CultureInfo = new CultureInfo(culture) };
            string dir = Path.Combine(folder, culture);
            Directory.CreateDirectory(dir);
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, dir);
            builder.DefineDynamicModule(name, name + ".dll");
            builder.Save(name + ".dll");
            return assemblyName;
        }

        [Fact]
        public void Dependencies_and_culture_resources_load_from_the_add_in_folder()
        {
            new StartupApp();
            string name = "探针" + Guid.NewGuid().ToString("N");
            写入程序集(name, "");
            Assert.Equal(name, Assembly.Load(name).GetName().Name);

            写入程序集(name + ".resources", "zh-CN");
            Assert.Equal("zh-CN", Assembly.Load(name + ".resources, Culture=zh-CN").GetName().CultureInfo.Name);
            Assert.Throws<FileNotFoundException>(() => Assembly.Load(name + "x.resources"));
        }
    }
}
