# Stand-in for the OpenSees engine (its Tcl commands), run by openSees.exe (stubs/OpenSees).
# It replaces OpenSees, the finite element program that OpenSeesPL starts on the scripts it
# writes (NAME.tcl of AnalysisEngine.CreateOpenSeesInputFiles, OneEle.tcl of SingleElement and
# StressStrainResponse), which no registry here serves. It solves nothing. Real Tcl (tclsh) runs
# the script, so variables, expr, loops, procs and the script's own file writes (the trace
# files) work as in OpenSees; this file defines the OpenSees commands those scripts use, keeps
# what they state and writes each recorder's file: one row per analysis step (and per
# `record`) of the stages that record it, time first where asked, as many columns as OpenSees
# writes for the recorder's nodes or elements and their responses. The values are zeros, or
# what the script itself states: the time, node coordinates, the displacements it imposes with
# sp (followed through equalDOF), the pressures of a backbone request. Eigenvalues are zeros.
# Commands that are not here are read past.

namespace eval ::ops {
    variable ndm 3
    variable ndf 6
    variable time 0.0
    variable analysisType ""
    variable staticIncr 1.0
    variable curPattern ""
    variable recorders {}
    variable nextRecTag 0
    variable gen 0
    variable warned
    array set warned {}
}

proc ::ops::warn {key msg} {
    variable warned
    if {![info exists warned($key)]} {
        set warned($key) 1
        puts stderr "openSees stand-in: $msg"
    }
}

proc ::ops::isInt {s} { return [string is integer -strict $s] }
proc ::ops::isNum {s} { return [string is double -strict $s] }

# ---------------------------------------------------------------- model, nodes, constraints

proc model {args} {
    set ::ops::ndm 3
    set ndfGiven 0
    for {set i 1} {$i < [llength $args]} {incr i} {
        switch -- [lindex $args $i] {
            -ndm { set ::ops::ndm [lindex $args [incr i]] }
            -ndf { set ::ops::ndf [lindex $args [incr i]]; set ndfGiven 1 }
        }
    }
    if {!$ndfGiven} {
        set ::ops::ndf [lindex {0 1 3 6} $::ops::ndm]
    }
    return ""
}

proc node {tag args} {
    set ::ops::nodeCrd($tag) [lrange $args 0 [expr {$::ops::ndm - 1}]]
    set ndf $::ops::ndf
    set i [lsearch -exact $args -ndf]
    if {$i >= 0} { set ndf [lindex $args [expr {$i + 1}]] }
    set ::ops::nodeNdf($tag) $ndf
    return ""
}

proc nodeCoord {n {d ""}} {
    if {$d ne ""} { return [lindex $::ops::nodeCrd($n) [expr {$d - 1}]] }
    return $::ops::nodeCrd($n)
}

proc mass {args} { return "" }
proc fix {args} { return "" }

proc equalDOF {rNode cNode args} {
    foreach dof $args {
        set ::ops::eqRet($cNode,$dof) $rNode
    }
    incr ::ops::gen
    return ""
}

# ---------------------------------------------------------------- materials, sections

# Index (after type and tag) of the number of yield surfaces of the multi-yield soil models.
array set ::ops::nysIndex {
    PressureDependMultiYield 15
    PressureDependMultiYield02 13
    PressureDependMultiYield02Res 13
    PressureIndependMultiYield 9
}

proc nDMaterial {type tag args} {
    set ::ops::matType($tag) $type
    if {[info exists ::ops::nysIndex($type)]} {
        set ::ops::matNd($tag) [lindex $args 0]
        set nys 20
        set s [lindex $args $::ops::nysIndex($type)]
        if {[::ops::isInt $s]} { set nys [expr {abs($s)}] }
        set ::ops::matNys($tag) $nys
    } else {
        ::ops::warn mat$type "nDMaterial $type: its responses are not known, no column written"
    }
    return ""
}

proc uniaxialMaterial {args} { return "" }
proc geomTransf {args} { return "" }

# The order of a section: one per material of an Aggregator, plus the order of its -section.
proc section {type tag args} {
    set order 0
    if {$type eq "Aggregator"} {
        set i 0
        while {$i + 1 < [llength $args] && [lindex $args $i] ne "-section"} {
            incr order
            incr i 2
        }
        set j [lsearch -exact $args -section]
        if {$j >= 0} {
            set base [lindex $args [expr {$j + 1}]]
            if {[info exists ::ops::secOrder($base)]} { incr order $::ops::secOrder($base) }
        }
    } else {
        ::ops::warn sec$type "section $type: its order is not known, taken as 0"
    }
    set ::ops::secOrder($tag) $order
    return ""
}

# ---------------------------------------------------------------- elements

# Solid elements: number of nodes, of integration points, and where the material tag stands
# after the nodes.
array set ::ops::eleNumNodes {
    stdBrick 8 bbarBrick 8 brickUP 8 bbarBrickUP 8 20NodeBrick 20 20_8_BrickUP 20
    quad 4 quadUP 4 9_4_QuadUP 9
}
array set ::ops::eleNumGauss {
    stdBrick 8 bbarBrick 8 brickUP 8 bbarBrickUP 8 20NodeBrick 27 20_8_BrickUP 27
    quad 4 quadUP 4 9_4_QuadUP 9
}
array set ::ops::eleMatPos {
    stdBrick 0 bbarBrick 0 brickUP 0 bbarBrickUP 0 20NodeBrick 0 20_8_BrickUP 0
    quad 2 quadUP 1 9_4_QuadUP 1
}

proc element {type tag args} {
    set ::ops::eleType($tag) $type
    set ::ops::eleMat($tag) ""
    set ::ops::eleSec($tag) {}
    if {[info exists ::ops::eleNumNodes($type)]} {
        set nn $::ops::eleNumNodes($type)
        set ::ops::eleNodes($tag) [lrange $args 0 [expr {$nn - 1}]]
        set ::ops::eleMat($tag) [lindex $args [expr {$nn + $::ops::eleMatPos($type)}]]
        return ""
    }
    set ::ops::eleNodes($tag) [lrange $args 0 1]
    switch -- $type {
        dispBeamColumn - forceBeamColumn - nonlinearBeamColumn {
            # tag iNode jNode numIntgrPts secTag transfTag ...
            lassign [lrange $args 2 3] nip sec
            set ::ops::eleSec($tag) [lrepeat $nip $sec]
        }
        elasticBeamColumn - zeroLength {}
        default { ::ops::warn ele$type "element $type: taken as a two-node element" }
    }
    return ""
}

# ---------------------------------------------------------------- time series, patterns, loads

# A time series is kept as {Constant f}, {Linear f}, {Path f dt values} or {PathTime f times
# values}, made from a tag or from the spec a pattern gives.
proc ::ops::parseSeries {spec} {
    if {[llength $spec] == 1 && [info exists ::ops::series($spec)]} {
        return $::ops::series($spec)
    }
    set kind [lindex $spec 0]
    array set opt {-factor 1.0 -dt 1.0 -values {} -time {} -filePath "" -fileTime ""}
    foreach {a v} [lrange $spec 1 end] {
        if {[info exists opt($a)]} { set opt($a) $v }
    }
    set f $opt(-factor)
    switch -- $kind {
        Constant { return [list Constant $f] }
        Linear { return [list Linear $f] }
        Series - Path {
            set values $opt(-values)
            if {$opt(-filePath) ne ""} { set values [::ops::readNumbers $opt(-filePath)] }
            if {$opt(-time) ne "" || $opt(-fileTime) ne ""} {
                set times $opt(-time)
                if {$opt(-fileTime) ne ""} { set times [::ops::readNumbers $opt(-fileTime)] }
                return [list PathTime $f $times $values]
            }
            return [list Path $f $opt(-dt) $values]
        }
        default {
            ::ops::warn ts$kind "time series $kind: its factor is taken as 0"
            return [list Constant 0.0]
        }
    }
}

proc ::ops::readNumbers {file} {
    if {[catch {open $file r} ch]} {
        puts stderr "WARNING could not open file $file"
        return {}
    }
    set data [read $ch]
    close $ch
    return [regexp -all -inline {\S+} $data]
}

# The factor of a series at time t, as OpenSees gives it (0 outside a path).
proc ::ops::seriesFactor {s t} {
    set f [lindex $s 1]
    switch -- [lindex $s 0] {
        Constant { return $f }
        Linear { return [expr {$f * $t}] }
        Path {
            lassign $s - f dt values
            set n [llength $values]
            if {$t < 0 || $n == 0} { return 0.0 }
            set x [expr {$t / $dt}]
            set i1 [expr {int(floor($x))}]
            if {$i1 + 1 >= $n} {
                if {$i1 == $n - 1 && $x == $i1} { return [expr {$f * [lindex $values end]}] }
                return 0.0
            }
            set v1 [lindex $values $i1]
            set v2 [lindex $values [expr {$i1 + 1}]]
            return [expr {$f * ($v1 + ($v2 - $v1) * ($x - $i1))}]
        }
        PathTime {
            lassign $s - f times values
            set n [expr {min([llength $times], [llength $values])}]
            if {$n == 0 || $t < [lindex $times 0] || $t > [lindex $times [expr {$n - 1}]]} { return 0.0 }
            set lo 0
            set hi [expr {$n - 1}]
            while {$hi - $lo > 1} {
                set mid [expr {($lo + $hi) / 2}]
                if {[lindex $times $mid] <= $t} { set lo $mid } else { set hi $mid }
            }
            set ta [lindex $times $lo]
            set tb [lindex $times $hi]
            set va [lindex $values $lo]
            set vb [lindex $values $hi]
            if {$tb == $ta} { return [expr {$f * $vb}] }
            return [expr {$f * ($va + ($vb - $va) * ($t - $ta) / ($tb - $ta))}]
        }
    }
    return 0.0
}

proc timeSeries {type tag args} {
    set ::ops::series($tag) [::ops::parseSeries [linsert $args 0 $type]]
    return ""
}

# pattern Plain tag series {body} / pattern UniformExcitation tag dir -accel series
proc pattern {type tag args} {
    if {$type eq "Plain"} {
        set ::ops::pattern($tag) [list [::ops::parseSeries [lindex $args 0]] ""]
        if {[llength $args] > 1} {
            set ::ops::curPattern $tag
            set code [catch {uplevel #0 [lindex $args end]} msg]
            set ::ops::curPattern ""
            if {$code == 1} { return -code error $msg }
        }
    } else {
        set ::ops::pattern($tag) [list [list Constant 1.0] ""]
    }
    incr ::ops::gen
    return ""
}

rename load ::ops::tclLoad
proc load {args} { return "" }

proc sp {node dof value args} {
    set ::ops::spVal($node,$dof) [list $::ops::curPattern $value]
    incr ::ops::gen
    return ""
}

proc ::ops::patternFactor {p} {
    if {$p eq ""} { return 1.0 }
    if {![info exists ::ops::pattern($p)]} { return 0.0 }
    lassign $::ops::pattern($p) s frozen
    if {$frozen ne ""} { return $frozen }
    return [::ops::seriesFactor $s $::ops::time]
}

# The patterns keep the factor they have now; -time sets the time.
proc loadConst {args} {
    foreach p [array names ::ops::pattern] {
        lassign $::ops::pattern($p) s frozen
        if {$frozen eq ""} {
            set ::ops::pattern($p) [list $s [::ops::seriesFactor $s $::ops::time]]
        }
    }
    set i [lsearch -exact $args -time]
    if {$i >= 0} { set ::ops::time [expr {double([lindex $args [expr {$i + 1}]])}] }
    return ""
}

proc setTime {t} {
    set ::ops::time [expr {double($t)}]
    return ""
}

proc getTime {} {
    return [format %f $::ops::time]
}

# ---------------------------------------------------------------- values the script states

# Displacement of a node's dof: the one an sp imposes (value times its pattern's factor),
# followed through equalDOF; otherwise 0.
proc ::ops::disp {n d} {
    set guard 0
    while {[info exists ::ops::eqRet($n,$d)] && [incr guard] < 1000} {
        set n $::ops::eqRet($n,$d)
    }
    if {[info exists ::ops::spVal($n,$d)]} {
        lassign $::ops::spVal($n,$d) p v
        return [expr {$v * [::ops::patternFactor $p]}]
    }
    return 0.0
}

# Nodes whose displacement may differ from 0 (kept until the sp or equalDOF change).
proc ::ops::specialNodes {} {
    variable specialGen
    variable special
    if {[info exists specialGen] && $specialGen == $::ops::gen} { return }
    array unset special
    foreach key [array names ::ops::spVal] {
        set special([lindex [split $key ,] 0]) 1
    }
    set changed 1
    while {$changed} {
        set changed 0
        foreach key [array names ::ops::eqRet] {
            set c [lindex [split $key ,] 0]
            if {![info exists special($c)] && [info exists special($::ops::eqRet($key))]} {
                set special($c) 1
                set changed 1
            }
        }
    }
    set specialGen $::ops::gen
}

proc nodeDisp {n {d ""}} {
    if {$d ne ""} { return [::ops::disp $n $d] }
    set out {}
    for {set i 1} {$i <= $::ops::nodeNdf($n)} {incr i} { lappend out [::ops::disp $n $i] }
    return $out
}

# ---------------------------------------------------------------- analysis

proc constraints {args} { return "" }
proc numberer {args} { return "" }
proc system {args} { return "" }
proc test {args} { return "" }
proc algorithm {args} { return "" }
proc rayleigh {args} { return "" }
proc updateMaterialStage {args} { return "" }
proc updateMaterials {args} { return "" }
proc parameter {args} { return "" }
proc updateParameter {args} { return "" }

proc integrator {type args} {
    if {$type eq "LoadControl"} {
        set ::ops::staticIncr [lindex $args 0]
    }
    return ""
}

proc analysis {type args} {
    set ::ops::analysisType $type
    return ""
}

proc wipeAnalysis {} {
    set ::ops::analysisType ""
    set ::ops::staticIncr 1.0
    return ""
}

# Each step moves the time on (by dt, or by the load increment of a static analysis) and
# writes a row to every recorder.
proc analyze {numSteps args} {
    set dt [lindex $args 0]
    if {$::ops::analysisType eq "Static" || $dt eq ""} { set dt $::ops::staticIncr }
    for {set k 0} {$k < $numSteps} {incr k} {
        set ::ops::time [expr {$::ops::time + $dt}]
        ::ops::recordAll
    }
    return 0
}

proc eigen {args} {
    return [lrepeat [lindex $args end] 0.0]
}

proc record {} {
    ::ops::recordAll
    return ""
}

# ---------------------------------------------------------------- recorders

proc ::ops::fmtList {vals} {
    set out {}
    foreach v $vals { lappend out [format %.6g $v] }
    return [join $out " "]
}

# recorder Node|Element -file F ?-time? ?-dT dt? -node n... | -ele e... | -eleRange a b ?-dof d...? response...
proc recorder {type args} {
    set id [incr ::ops::nextRecTag]
    set r(type) $type
    set r(file) ""
    set r(time) 0
    set r(dT) 0.0
    set r(nodes) {}
    set r(eles) {}
    set r(dofs) {}
    set r(resp) {}
    set n [llength $args]
    for {set i 0} {$i < $n} {incr i} {
        set a [lindex $args $i]
        switch -- $a {
            -file { set r(file) [lindex $args [incr i]] }
            -time { set r(time) 1 }
            -dT { set r(dT) [lindex $args [incr i]] }
            -node - -ele - -dof {
                set list {}
                while {$i + 1 < $n && [::ops::isInt [lindex $args [expr {$i + 1}]]]} {
                    lappend list [lindex $args [incr i]]
                }
                switch -- $a {
                    -node { lappend r(nodes) {*}$list }
                    -ele { lappend r(eles) {*}$list }
                    -dof { lappend r(dofs) {*}$list }
                }
            }
            -eleRange {
                set from [lindex $args [incr i]]
                set to [lindex $args [incr i]]
                for {set e $from} {$e <= $to} {incr e} { lappend r(eles) $e }
            }
            default {
                set r(resp) [lrange $args $i end]
                break
            }
        }
    }
    if {($type ne "Node" && $type ne "Element") || $r(file) eq ""} {
        ::ops::warn rec$type "recorder $type without -file read past"
        return $id
    }
    set r(chan) [open $r(file) w]
    set r(inited) 0
    set r(nextT) 0.0
    foreach k [array names r] { set ::ops::rec($id,$k) $r($k) }
    lappend ::ops::recorders $id
    return $id
}

proc ::ops::closeRecorder {id} {
    catch {close $::ops::rec($id,chan)}
    array unset ::ops::rec $id,*
    set i [lsearch -exact $::ops::recorders $id]
    if {$i >= 0} { set ::ops::recorders [lreplace $::ops::recorders $i $i] }
}

proc ::ops::closeAll {} {
    foreach id $::ops::recorders { ::ops::closeRecorder $id }
}

proc ::ops::recordAll {} {
    foreach id $::ops::recorders {
        set dT $::ops::rec($id,dT)
        if {$dT == 0 || $::ops::time - $::ops::rec($id,nextT) >= -1e-5 * $dT} {
            if {$dT != 0} { set ::ops::rec($id,nextT) [expr {$::ops::time + $dT}] }
            ::ops::recWrite $id
        }
    }
}

# Like OpenSees, a recorder finds its nodes and elements at its first record.
proc ::ops::recInit {id} {
    upvar #0 ::ops::rec rec
    set rec($id,inited) 1
    if {$rec($id,type) eq "Node"} {
        set nodes {}
        foreach n $rec($id,nodes) {
            if {[info exists ::ops::nodeCrd($n)]} { lappend nodes $n }
        }
        set rec($id,nodes) $nodes
        set rec($id,isDisp) [expr {[lindex $rec($id,resp) 0] eq "disp"}]
        set rec($id,specialGen) -1
        set rec($id,zeroRow) [join [lrepeat [expr {[llength $nodes] * [llength $rec($id,dofs)]}] 0] " "]
    } else {
        set segs {}
        foreach e $rec($id,eles) {
            if {![info exists ::ops::eleType($e)]} continue
            set v [::ops::eleRespValues $e $rec($id,resp)]
            if {[llength $v] == 0} continue
            if {![info exists seg($v)]} { set seg($v) [::ops::fmtList $v] }
            lappend segs $seg($v)
        }
        set rec($id,zeroRow) [join $segs " "]
    }
}

# A node recorder's row: 0 for each node and dof, but the displacements the script imposes.
proc ::ops::nodeRow {id} {
    upvar #0 ::ops::rec rec
    if {!$rec($id,isDisp)} { return $rec($id,zeroRow) }
    ::ops::specialNodes
    if {$rec($id,specialGen) != $::ops::gen} {
        set pos {}
        set k 0
        foreach n $rec($id,nodes) {
            if {[info exists ::ops::special($n)]} { lappend pos $k }
            incr k
        }
        set rec($id,specialPos) $pos
        set rec($id,specialGen) $::ops::gen
    }
    if {[llength $rec($id,specialPos)] == 0} { return $rec($id,zeroRow) }
    set zeros [join [lrepeat [llength $rec($id,dofs)] 0] " "]
    set row [lrepeat [llength $rec($id,nodes)] $zeros]
    foreach k $rec($id,specialPos) {
        set n [lindex $rec($id,nodes) $k]
        set vals {}
        foreach dof $rec($id,dofs) { lappend vals [::ops::disp $n $dof] }
        lset row $k [::ops::fmtList $vals]
    }
    return [join $row " "]
}

proc ::ops::recWrite {id} {
    upvar #0 ::ops::rec rec
    if {!$rec($id,inited)} { ::ops::recInit $id }
    if {$rec($id,type) eq "Node"} {
        set row [::ops::nodeRow $id]
    } else {
        set row $rec($id,zeroRow)
    }
    if {$rec($id,time)} {
        set row [string trimright "[format %.6g $::ops::time] $row"]
    }
    puts $rec($id,chan) $row
}

# ---------------------------------------------------------------- element responses

# The values an element gives for a response: as many as OpenSees gives, all 0 but the
# pressures of a backbone request. Kept by element type and material or sections.
proc ::ops::eleRespValues {tag resp} {
    if {[lindex $resp 0] eq "force" || [lindex $resp 0] eq "globalForce"} {
        return [::ops::eleRespCompute $tag $resp]
    }
    set key [list $::ops::eleType($tag) $::ops::eleMat($tag) $::ops::eleSec($tag) $resp]
    if {![info exists ::ops::respCache($key)]} {
        set ::ops::respCache($key) [::ops::eleRespCompute $tag $resp]
    }
    return $::ops::respCache($key)
}

proc ::ops::eleRespCompute {tag resp} {
    set type $::ops::eleType($tag)
    switch -- [lindex $resp 0] {
        force - globalForce {
            # the element's resisting force: every dof of its nodes
            set n 0
            foreach nd $::ops::eleNodes($tag) {
                if {[info exists ::ops::nodeNdf($nd)]} { incr n $::ops::nodeNdf($nd) }
            }
            return [lrepeat $n 0.0]
        }
        section {
            # section i force|deformation: the order of the section at integration point i
            lassign $resp - i what
            set sec [lindex $::ops::eleSec($tag) [expr {$i - 1}]]
            if {![info exists ::ops::secOrder($sec)] || $i < 1 || ($what ne "force" && $what ne "deformation")} { return {} }
            return [lrepeat $::ops::secOrder($sec) 0.0]
        }
        material {
            # material i response: the soil material at integration point i
            set i [lindex $resp 1]
            if {![info exists ::ops::eleNumGauss($type)] || $i < 1 || $i > $::ops::eleNumGauss($type)} { return {} }
            return [::ops::matRespValues $::ops::eleMat($tag) [lrange $resp 2 end]]
        }
    }
    ::ops::warn resp$type[lindex $resp 0] "element $type response '$resp': not known, no column written"
    return {}
}

# Multi-yield soil models: stress has the 6 (3D) or 4 (2D) stresses and the stress ratio,
# strain 6 or 3 components; backbone p1 p2 ... is a (surfaces + 1) x 2*(pressures) matrix by
# rows, whose first row holds the pressures as integers.
proc ::ops::matRespValues {mat resp} {
    if {![info exists ::ops::matNys($mat)]} { return {} }
    set nd $::ops::matNd($mat)
    switch -- [lindex $resp 0] {
        stress { return [lrepeat [expr {$nd == 3 ? 7 : 5}] 0.0] }
        strain { return [lrepeat [expr {$nd == 3 ? 6 : 3}] 0.0] }
        backbone {
            set ps [lrange $resp 1 end]
            set v [lrepeat [expr {($::ops::matNys($mat) + 1) * 2 * [llength $ps]}] 0.0]
            set k 0
            foreach p $ps {
                lset v $k [expr {int($p)}]
                incr k 2
            }
            return $v
        }
    }
    return {}
}

# ---------------------------------------------------------------- remove, wipe

proc remove {what args} {
    switch -- $what {
        recorders { ::ops::closeAll }
        recorder {
            set id [lindex $args 0]
            if {[lsearch -exact $::ops::recorders $id] >= 0} { ::ops::closeRecorder $id }
        }
        sp {
            unset -nocomplain ::ops::spVal([lindex $args 0],[lindex $args 1])
            incr ::ops::gen
        }
    }
    return ""
}

proc wipe {} {
    ::ops::closeAll
    foreach a {nodeCrd nodeNdf eqRet matType matNd matNys secOrder eleType eleMat eleSec eleNodes
               series pattern spVal respCache} {
        array unset ::ops::$a
    }
    set ::ops::time 0.0
    wipeAnalysis
    incr ::ops::gen
    return ""
}

# Commands that are not here are read past.
rename unknown ::ops::tclUnknown
proc unknown {args} {
    set cmd [lindex $args 0]
    if {[catch {uplevel 1 [list ::ops::tclUnknown {*}$args]} result opts]} {
        if {[string match "invalid command name*" $result]} {
            ::ops::warn cmd$cmd "command '$cmd' read past"
            return ""
        }
        return -options $opts $result
    }
    return $result
}

# ---------------------------------------------------------------- run the script

if {[llength $argv] < 1} {
    puts stderr "usage: openSees SCRIPT.tcl  (stand-in for OpenSees: writes the recorders' files, solves nothing)"
    exit 1
}
set ::ops::script [lindex $argv 0]
set argv [lrange $argv 1 end]
set argc [llength $argv]
set argv0 $::ops::script
if {[catch {uplevel #0 [list source $::ops::script]}]} {
    puts stderr $::errorInfo
    ::ops::closeAll
    exit 1
}
::ops::closeAll
exit 0
