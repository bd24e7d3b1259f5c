# Usage: python3 prompt_wording.py <keys.json> <AstorControl/008_prompts.sql>
# Writes data/Databases/AstorControl/008_prompts.sql: plain wording for each report key of 008 (with the
# placeholders its callers fill), and the numbered host prompts and weld names 008 and 007 read.
import re, json, sys
keys = json.load(open(sys.argv[1]))
out = open(sys.argv[2], 'w')
ABBR = {'Ver': 'verification', 'Vals': 'values', 'Vals2': 'values', 'Comp': 'compression', 'Compr': 'compression',
        'Buck': 'buckling', 'Stiff': 'stiffener', 'Tenson': 'tension', 'Ultim': 'ultimate', 'Interm': 'intermediate',
        'Diag': 'diagonal', 'Raft': 'rafter', 'Eff': 'effective', 'Len': 'length', 'Rot': 'rotational', 'El': 'elastic',
        'Pl': 'plastic', 'Init': 'initial', 'Param': 'parameters', 'Geom': 'geometrical', 'Equiv': 'equivalent',
        'Coef': 'coefficient', 'Guss': 'gusset', 'EP': 'end plate', 'Sec': 'secondary', 'Col': 'column', 'Leff1': 'l_eff,1',
        'Leff2': 'l_eff,2', 'Th': 'threaded', 'UnTh': 'unthreaded', 'Ext': 'extended', 'Conds': 'conditions', 'Dist': 'distance',
        'Thick': 'thickness', 'Min': 'minimum', 'Max': 'maximum', 'Neg': 'negative moment', 'Pos': 'positive moment',
        'Gen': 'general', 'Apex': 'apex', 'n': '{0}', 'Res': 'resistance', 'Prop': 'properties', 'Nb': 'number'}
SKIP = {'JCheck', 'Formula', 'Extended', 'Vals', 'Values', 'Formula_Extended', 'Extend', 'FormulaExt', 'FormulaExtended', 'FormulaVals'}
def words(key):
    k = re.sub(r'^JCheck_?', '', key).replace('RotStiff', 'RotationalStiffness').replace('RotationalStiff_', 'RotationalStiffness_').replace('InitRotStiff', 'InitialRotationalStiffness')
    parts = []
    for tok in k.split('_'):
        for w in re.findall(r'[A-Z]+(?=[A-Z][a-z]|\d|$)|[A-Z]?[a-z]+|\d+|[A-Z]+', tok):
            parts.append(w)
    out = []
    for w in parts:
        if w in ('Formula', 'Extended', 'Vals', 'Values', 'Extend', 'Ext') or w.isdigit():
            continue
        out.append(ABBR.get(w, w.lower() if not w.isupper() or len(w) > 3 else w))
    s = ' '.join(out).strip() or key
    return s[0].upper() + s[1:]
UNIT = [('Distance', r'(^|[^a-z])(e[12]|p[12]|d0|e[12]_\w+|p[12]_\w+)\b'),
        ('Stress', r'(^|[^a-z])(f[yu]b?|fck|fjd?|fcd|fvw\w*|fw\w*|sigma\w*|tau\w*|stress\w*)\b|\.f[yu]\b|\.e\b|strength'),
        ('SectionModulus', r'(^|[^a-z])w_?(pl|el)(\b|_|[yz])|modulus'),
        ('Area', r'area|(^|[^a-z])(a[vs]?|anet\w*|an[tv]|as)\b'),
        ('Distance', r'length|thick|dist|width|height|diam|lever|radius|gap|offset|leff'),
        ('Moment', r'moment|(^|[^a-z])(d?f?m|mj|m_dfm)(\[|\b|_?(ed|rd|pl|j|c|max|sd))'),
        ('Force', r'force|(^|[^a-z])(d?f?[nv]|m_df[nv]\w*|n_\w+)(\[|\b)|[nvf]_?(ed|rd|sd|pl|t|b|c|w)\w*\b|resistance|capacity'),
        ('Distance', r'(^|[^a-z])(d?h|d?b|d?t[wf]?|z|a|l|d)(\[|\b)')]
def fmt(i, samples):
    types = {t for a, t in samples}
    if types == {'double'}:
        text = ' '.join(a for a, t in samples).lower()
        for unit, rx in UNIT:
            if re.search(rx, text):
                return '{%d:%s}' % (i, unit)
        return '{%d:0.###}' % i
    return '{%d}' % i
def label(samples):
    a = samples[0][0]
    a = re.sub(r'^\(?\s*(Math\.Abs|System\.Math\.Abs)\(\s*', '', a).rstrip(') ')
    if re.fullmatch(r'[\w.\[\]]+', a):
        name = re.sub(r'\[.*?\]', '', a).split('.')[-1]
        name = re.sub(r'^m_', '', name)
        name = re.sub(r'^(df|db|d|n|s|b|str)(?=[A-Z])', '', name)
        return None if re.fullmatch(r'\d+|true|false|null', name) else name
    return None
CURATED = {
 'Verification_OK': 'Verified', 'Verification_Failed': 'Not verified',
 'Inequality': '{0:0.###} ≤ {1:0.###}', 'Inequality_Force': '{0:Force} ≤ {1:Force}', 'Inequality_Moment': '{0:Moment} ≤ {1:Moment}',
 'Inequality_Stress': '{0:Stress} ≤ {1:Stress}', 'Inequality_Distance': '{0:Distance} ≤ {1:Distance}',
 'Inequality_Distance2': '{0:Distance} ≤ {1:Distance} ≤ {2:Distance}', 'Inequality_Angle': '{0:Angle} ≤ {1:Angle}',
 'Standard': 'Design to EN 1993-1-8', 'Description': 'description', 'LoadingCaseName': 'Load case: {0}',
 'JCheckLocalization': 'Joint at X = {0:0.#}, Y = {1:0.#}, Z = {2:0.#}',
 'JCheck_CopedBeamShear': 'Shear resistance of the coped beam end', 'JCheck_CopedBeamBending': 'Bending resistance at the end of the cope',
 'JCheckCopedBeamShear_Formula': 'V_pl,Rd = h_w t_w f_y / (sqrt(3) gamma_M0)',
 'JCheckCopedBeamShear_Formula_Vals': 'h_w = {0:Distance}, t_w = {1:Distance}, f_y = {2:Stress}, gamma_M0 = {3:0.##}: V_pl,Rd = {4:Force}',
 'JCheckCopedBeamBending_Formula': 'M_Ed = V_Ed e ≤ M_c,Rd = W_pl f_y / gamma_M0',
 'JCheckCopedBeamBending_Formula_Vals': 'V_Ed = {0:Force}, e = {1:Distance}: M_Ed = {2:Moment}; W_pl = {3:SectionModulus}, f_y = {4:Stress}, gamma_M0 = {5:0.##}: M_c,Rd = {6:Moment}',
 'JCheckShearYield_Formula': 'V_Ed ≤ V_pl,Rd = n f_y A / (gamma_M0 sqrt(3))',
 'JCheckShearUltimate_Formula': 'V_Ed ≤ V_u,Rd = n f_u A_net / (gamma_M2 sqrt(3))',
 'JCheckShearTear_Formula': 'V_Ed ≤ V_eff,Rd = f_u A_nt / gamma_M2 + f_y A_nv / (sqrt(3) gamma_M0)',
 'JCheckWeldVer_Formula': 'F_w,Ed ≤ F_w,Rd = f_vw,d a l_eff, with f_vw,d = f_u / (sqrt(3) beta_w gamma_M2)',
 'JCheck_BoltBearing_Formula': 'F_v,Ed ≤ F_b,Rd = k_1 alpha_b f_u d t / gamma_M2',
 'JCheckBoltsStrength_Formula': 'F_v,Ed ≤ F_v,Rd = alpha_v f_ub A / gamma_M2',
 'JCheckBolts_TensionVerification_Formula': 'F_t,Ed ≤ F_t,Rd = k_2 f_ub A_s / gamma_M2',
 'JCheckBolts_ShearTensionVerification_Formula': 'F_v,Ed / F_v,Rd + F_t,Ed / (1.4 F_t,Rd) ≤ 1',
 'JCheckBolts_PunchingVerification_Formula': 'F_t,Ed ≤ B_p,Rd = 0.6 pi d_m t_p f_u / gamma_M2',
 'JCheckSlipResistantServiceability': 'Slip resistance at the serviceability limit state',
 'JCheckSlipResistantUltimate': 'Slip resistance at the ultimate limit state',
 'JCheck_WeldVer': 'Weld verification', 'JCheckWeld_Conditions': 'Weld conditions',
 'JMomentRotationDiagram_M': 'M [{0}]',
}
def esc(s): return s.replace("'", "''")
out.write('-- Report wording of the joint-design modules (008), keyed as the modules look it up, with the placeholders\n'
          '-- their callers fill ({n:Force}, {n:Distance}, ... show the value in the model\'s units).\n'
          'CREATE TABLE IF NOT EXISTS EC3_PRP ([Key] TEXT PRIMARY KEY, Text TEXT NOT NULL);\n')
for k in sorted(keys):
    v = keys[k]
    if k in CURATED:
        text = CURATED[k]
    else:
        n = min(v['counts']) if v['counts'] else 0
        title = words(k)
        if k.endswith('_ReportTitle'):
            title = words(k[:-len('_ReportTitle')])
            title += ' design' if title.lower().endswith('joint') else ' joint design'
        if n == 0:
            text = title
        else:
            parts = []
            for i in range(n):
                s = v['args'].get(str(i), [['', None]])
                lb = label(s)
                parts.append(('%s = %s' % (lb, fmt(i, s))) if lb else fmt(i, s))
            text = title if (n == 1 and '{0}' in title) else title + ': ' + ', '.join(parts)
    out.write("INSERT OR REPLACE INTO EC3_PRP ([Key], Text) VALUES ('%s', '%s');\n" % (esc(k), esc(text)))
UPS = {130001: 'Main beam', 96842: 'Secondary beam', 40102: 'Column', 81385: 'Beam', 87279: 'Bracing',
       14402: 'Material', 31102: 'Width', 31152: 'Height', 96834: 'Connected elements', 96835: 'Element', 96836: 'Section',
       96837: 'Web thickness', 96838: 'Flange thickness', 96839: 'Root radius', 96840: 'Weld sizes', 96841: 'Weld',
       87826: 'Throat thickness', 96843: 'Load cases', 96844: 'Load case', 41200: 'M max', 41201: 'N max', 41202: 'V max',
       41203: 'Threads in the shear plane', 41204: 'Shank in the shear plane', 41172: 'Bolt thread condition',
       71332: 'Steel standard', 81009: 'Bolts', 83732: 'Joint parameters', 88148: 'Reports', 88150: 'Detailed report format',
       95224: 'Friction class', 96723: 'Concrete class', 96824: 'Text report', 96829: 'Load direction', 96830: 'Slip resistance',
       96831: 'Grout layer', 96832: 'Display options', 96845: 'The joint meets EN 1993-1-8.',
       96846: 'The joint does not meet EN 1993-1-8.', 96847: 'CONCLUSION', 96848: 'Gusset plate', 89199: 'Failed verifications',
       96823: 'No verification failed', 31111: 'Status', 96833: 'Work ratio', 22912: '1033'}
GUI = {88136: 'Efforts', 88137: 'Use the detailed efforts of the analysis', 88138: 'Load case', 88140: 'Design settings',
       88160: 'Efforts on the first secondary beam', 88161: 'Efforts on the second secondary beam', 88162: 'Efforts on the third brace'}
out.write('-- Host prompts read by the joint-design modules and their report writer.\n')
for i, t in sorted(UPS.items()):
    out.write("INSERT OR IGNORE INTO UPS_PRP (ID, Text) VALUES (%d, '%s');\n" % (i, esc(t)))
for i, t in sorted(GUI.items()):
    out.write("INSERT OR IGNORE INTO GUI_PRP (ID, Text) VALUES (%d, '%s');\n" % (i, esc(t)))
out.close()
