using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;

namespace Tweaks
{
    /// <summary>
    /// Tweaks — 모닥불·횃불 광원 확대 / 보스 제단·상인 주변 건설 허용 / 매장지·동굴 조각 설치 허용 기능 구현 플러그인
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    public class Plugin : BaseUnityPlugin
    {
        public const string PluginGUID = "TELVIVEL.Tweaks";
        public const string PluginName = "Tweaks";
        public const string PluginVersion = "1.1.3";

        internal static ManualLogSource Log;

        private readonly Harmony _harmony = new Harmony(PluginGUID);

        private void Awake()
        {
            // Assigned first, because every later step, including the failure handlers, logs
            // through it.
            Log = this.Logger;

            LogBuildInfo();

            // Config is bound before patching so patched methods never read a null entry.
            TweaksConfig.Init(this.Config);

            ApplyHarmonyPatchesIsolated();
            // 기능8 — '벽·불 근처에 오래 머무르면 Rested가 자동으로 부여되는' vanilla 경로는 존재하지 않는다
            // (SE_Rested는 Player.SetSleeping(false) 한 곳에서만 Add되며, vanilla의 정보 표기도 고정 상수 7초)
            Log.LogInfo($"[Tweaks:기능8-조사결과] vanilla에는 불 근처 체류 기반 Rested 자동부여 경로가 없음(SE_Rested는 SetSleeping(false)에서만 Add) — WaitSeconds는 이 모드 자체 타이머.");

            Log.LogInfo($"{PluginName} v{PluginVersion} loaded.");
        }

        /// <summary>
        /// [HarmonyPatch] 대상 클래스를 하나씩 개별 try/catch로 감싸 패치 적용(Patch() 명시 호출).
        /// 한 클래스의 패치 적용 실패가 다른 패치의 진행을 막지 않도록 격리하며, 실패한 대상은 대상 클래스명을 에러 로그에 남겨 원인 파악을 돕는다.
        /// 적용된 패치는 _harmony.UnpatchSelf()로 일괄 복원하지 않는다(설계상) — 런타임 에러를 내는 기능만 개별 '사용 여부' 설정으로 끌 수 있도록 유지.
        /// </summary>
        private void ApplyHarmonyPatchesIsolated()
        {
            int okCount = 0;
            int failCount = 0;
            // Only types carrying [HarmonyPatch] on the type itself are collected; inherit: false
            // ignores base classes.
            var patchedAssemblyTypes = AccessTools.GetTypesFromAssembly(Assembly.GetExecutingAssembly())
                .Where(t => t.GetCustomAttributes(typeof(HarmonyPatch), inherit: false).Length > 0)
                .ToList();
            foreach (var type in patchedAssemblyTypes)
            {
                try
                {
                    // Each class is patched on its own: an exception is logged and counted, and
                    // the remaining classes are still patched.
                    _harmony.CreateClassProcessor(type).Patch();
                    okCount++;
                }
                catch (Exception ex)
                {
                    failCount++;
                    Log.LogError($"[{PluginName}:패치실패] '{type.FullName}' 패치 적용 실패 — 이 기능만 비활성화된 채로 나머지는 계속 진행됨. {ex}");
                }
            }
            Log.LogInfo($"[{PluginName}:패치요약] 대상 클래스 {patchedAssemblyTypes.Count}개 — 성공 {okCount}개 / 실패 {failCount}개");
        }

        /// <summary>
        /// 런타임에 실제로 로드된 DLL의 물리적 경로와 파일 수정일을 조회해 로그에 남긴다.
        /// PluginVersion 문자열만으로는 '소스 버전'이 아닌 '실제 동작 중인 산출물'을 구분할 수 없어, 배포하는 쪽에서 빌드 실수로
        /// 옛 버전 파일을 덮어씌워도 이 한 줄만으로 원인을 바로 짚어낼 수 있도록 남겨 둔다.
        /// </summary>
        private void LogBuildInfo()
        {
            try
            {
                string assemblyLocation = Assembly.GetExecutingAssembly().Location;
                var lastWriteTime = File.GetLastWriteTime(assemblyLocation);
                Log.LogInfo($"[{PluginName}:빌드정보] {PluginVersion} — DLL 빌드 시각 {lastWriteTime:yyyy-MM-dd HH:mm:ss}");
            }
            catch (Exception ex)
            {
                // A build-info failure only logs; loading continues.
                Log.LogError($"[{PluginName}] 빌드 정보 로그 오류: {ex.Message}");
            }
        }
    }
}
