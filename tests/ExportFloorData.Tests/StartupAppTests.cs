/*
 * Creating a StartupApp has to make assemblies in the add-in's folder loadable by name. The test
 * emits throwaway assemblies into that folder and checks that Assembly.Load finds a plain one and
 * a zh-CN resource assembly in its culture subfolder. It also checks that an unknown name still
 * throws FileNotFoundException. Finally, a reflection-only load of a type whose base type lives in
 * a second written assembly must resolve that base reflection-only as well.
 */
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
        /// Saves an assembly holding one public type 类 under the add-in's folder, which xunit's shadow
        /// copy keeps apart from the test's base folder, as Revit's own folder is kept apart from the
        /// add-in's.
        /// </summary>
        private static Type 写入程序集(string name, string culture, Type parent = null)
        {
            string folder = Path.GetDirectoryName(typeof(StartupApp).Assembly.Location);
            // If the add-in folder were the base folder, the default probing would find the
            // assemblies anyway and the test would prove nothing.
            Assert.NotEqual(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/'), folder);
            var assemblyName = new AssemblyName(name) { CultureInfo = new CultureInfo(culture) };
            string dir = Path.Combine(folder, culture);
            Directory.CreateDirectory(dir);
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, dir);
            Type type = builder.DefineDynamicModule(name, name + ".dll").DefineType("类", TypeAttributes.Public, parent).CreateType();
            builder.Save(name + ".dll");
            return type;
        }

        [Fact]
        public void Dependencies_and_culture_resources_load_from_the_add_in_folder()
        {
            // Only the constructor runs, with no OnStartup call, so the loading must be set up at
            // construction.
            new StartupApp();
            // A fresh GUID keeps each run's files apart from assemblies that earlier runs left in
            // the folder.
            string name = "探针" + Guid.NewGuid().ToString("N");
            写入程序集(name, "");
            Assert.Equal(name, Assembly.Load(name).GetName().Name);

            写入程序集(name + ".resources", "zh-CN");
            Assert.Equal("zh-CN", Assembly.Load(name + ".resources, Culture=zh-CN").GetName().CultureInfo.Name);
            Assert.Throws<FileNotFoundException>(() => Assembly.Load(name + "x.resources"));

            // The 用户 type derives from the 依赖 type, so reading its base type forces a
            // reflection-only load of the 依赖 assembly.
            写入程序集(name + "用户", "", 写入程序集(name + "依赖", ""));
            string user = Path.Combine(Path.GetDirectoryName(typeof(StartupApp).Assembly.Location), name + "用户.dll");
            Assert.True(Assembly.ReflectionOnlyLoadFrom(user).GetType("类").BaseType.Assembly.ReflectionOnly);
        }
    }
}
